/*
 * Pushes every rigidbody overlapping a sphere of radius around this object with an explosion force
 * on each physics step, while the force's own radius grows toward radius; the object destroys
 * itself timeOut seconds after Awake.
 */
using UnityEngine;

public partial class OnExplosionEffect : MonoBehaviour {



    public float radius;
    public float power;
    public float radiusUsed;
    public float timeOut;
    public float upwardForce;

    public OnExplosionEffect()
    {
        this.radius = 5.0f;
        this.power = 5.0f;
        this.radiusUsed = 0.5f;
        this.timeOut = 1.0f;
    }

    void FixedUpdate() {

        Vector3 explosionPos = this.transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, this.radius);
        foreach (Collider hit in colliders)
        {
            if (hit == null)
                continue;

            // Colliders without a rigidbody are found by the sphere check but get no force.
            if (hit.rigidbody)
                hit.rigidbody.AddExplosionForce(this.power, explosionPos, this.radiusUsed, this.upwardForce);
        }

        // Grows every physics step toward radius, e.g. radius 5, radiusUsed 0.5, deltaTime 0.02 adds
        // (4.5/2)*0.02 = 0.045.
        this.radiusUsed += ((this.radius - this.radiusUsed) / 2) * Time.deltaTime;

    }

    void Awake() {
        Invoke("DestroyNow", timeOut);
    }

    void DestroyNow() {
        Destroy (this.gameObject);
    }
}
