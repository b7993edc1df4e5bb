using UnityEngine;

public partial class OnCollideExplode : MonoBehaviour {

    public float explodeSecs;
    public GameObject explosionPrefab;

    public OnCollideExplode()
    {
        this.explodeSecs = -1.0f;
    }
	void Awake () {
        // -1 means no timed explosion; any larger value schedules one after that many seconds,
        // read when Awake runs.
        if (explodeSecs > -1f)//-1 = never explosion by Time OUT
        {
            Invoke("DestroyNow", explodeSecs);
        }
	
	}
	
    /* Agregar la colision dwl collider */
    void OnCollisionEnter(Collision collision) {
        
        //Obtengo la posicion del Raycast devuelto por el contacto.
        ContactPoint contact = collision.contacts[0];

        // Turn the effect so its up axis matches the surface normal at the first contact.
        Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);

        //Obtengo el Punto de Contacto de la colision
        Vector3 position = contact.point;

		Instantiate(this.explosionPrefab, position, rotation);
	}

    void DestroyNow() {
        // The timed explosion spawns at the block's own position and rotation.
        Instantiate(this.explosionPrefab, transform.position, transform.rotation);
    }
}
