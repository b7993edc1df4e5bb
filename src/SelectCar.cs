/*
 * Runs the car selection screen: it shows one car from the array at a time and reads the unlocked
 * level from the PlayerCar pref. It reports the choice to the PasaSeleccionCar component on
 * PasaVariables through BroadcastMessage, sending -1 for a locked car. Update handles the arrow
 * keys, the optional turntable spin and shader swaps by performance level. OnGUI draws the side
 * buttons and messages, plus a continue button once the track's scene, at build index track + 4,
 * has streamed in.
 */
using UnityEngine;

public class SelectCar : MonoBehaviour {

	public GameObject[] cars;
	public GUISkin Skin;
	public GUIText CarText;
	private GameObject carExpo;
	private int activeCar;
	private string[] mensajes;
	private int mensaje;
	private int nextLevel;
	public GameObject pasarela;
	private int availableTrack;
	private int availableCar;
	private int availableCar2;
	private int tmpS = 0;
	private bool factorRotacion = false;

	public GameObject loadedSound;
	private Quaternion actualRotation;
	private int performance;
	private GameObject ActualLight;

	private GameObject[] allTransforms;

	public void Start () {
		// Indices 0 to 2 are the car names shown for activeCar; 3, 4 and 7 are status lines chosen
		// through mensaje; 5 and 6 are not read here.
		mensajes = new string[] {"BR 320", "BR 370 ST", "BR 467 ST", "available", "Value 50.000 Points", "Press RETURN to Start", "LOADING TRACK", "Value 100.000 Points"};

		foreach (GameObject go in cars) {
			go.SetActiveRecursively(false);
		}

		pasarela = GameObject.Find("PasaVariables");
		PasaSeleccionCar tmpV = (PasaSeleccionCar)pasarela.GetComponent("PasaSeleccionCar");
		availableTrack = tmpV.pasaTrack;		
		availableCar = PlayerPrefs.GetInt("PlayerCar");
		activeCar = tmpV.pasaCar;

		// activeCar comes straight from the shared selection and indexes cars unchecked, so it
		// must be a valid index into the array.
		cars[activeCar].SetActiveRecursively(true);
		carExpo = cars[activeCar];
		actualRotation = cars[activeCar].transform.rotation;

		availableCar2 = activeCar;
		mensaje = 3;

		performance = tmpV.performance;

		ActualLight = GameObject.Find("Luz Solar");

		// Performance 0 forces per-vertex lighting on the sun light and 1 forces per-pixel; other
		// values leave the light as it is.
		if (performance == 0) {
			ActualLight.light.renderMode = LightRenderMode.ForceVertex;
		} else if (performance == 1) {
			ActualLight.light.renderMode = LightRenderMode.ForcePixel;
		}
	}

	public void Update () {
		// Arrow keys change the displayed car and set its yaw to 160. Like the side buttons, they
		// select it, or send -1 and show its value when it is locked.
		if (Input.GetKeyDown("right") && activeCar < cars.Length - 1) {
			cars[activeCar].SetActiveRecursively(false);
			activeCar = activeCar + 1;
			cars[activeCar].SetActiveRecursively(true);
			carExpo = cars[activeCar];
			// A car counts as unlocked when its index is at most PlayerCar: with PlayerCar 1, car
			// 2 sends -1 and shows message 7, while a locked car 1 would show message 4.
			availableCar2 = availableCar >= activeCar ? activeCar : -1;
			pasarela.BroadcastMessage("SetSelectCar", availableCar2);
			mensaje = availableCar2 > -1 ? 3 : (activeCar == 1 ? 4 : 7);
			Vector3 rightAngles = cars[activeCar].transform.eulerAngles;
			rightAngles.y = 160;
			cars[activeCar].transform.eulerAngles = rightAngles;
		}
		if (Input.GetKeyDown("left") && activeCar > 0) {
			cars[activeCar].SetActiveRecursively(false);
			activeCar = activeCar - 1;
			cars[activeCar].SetActiveRecursively(true);
			carExpo = cars[activeCar];
			availableCar2 = availableCar >= activeCar ? activeCar : -1;
			pasarela.BroadcastMessage("SetSelectCar", availableCar2);
			mensaje = availableCar2 > -1 ? 3 : (activeCar == 1 ? 4 : 7);
			Vector3 leftAngles = cars[activeCar].transform.eulerAngles;
			leftAngles.y = 160;
			cars[activeCar].transform.eulerAngles = leftAngles;
		}	
		if (factorRotacion == true) {
			// Turns about 10 degrees per second, and actualRotation keeps this pose so the side
			// buttons can reuse it.
			carExpo.transform.Rotate(Vector3.up * Time.deltaTime * 10);
			actualRotation = carExpo.transform.rotation;
		}
		// Only an unlocked choice updates the target scene; a locked one keeps the previous value.
		// Track 0 maps to scene 4.
		if (availableCar2 > -1)
			nextLevel = availableTrack + 4;

		// Scans every object each frame: with performance 0, materials using Reflective/Specular
		// switch to plain Specular; otherwise the shader is set to the one it already has.
		allTransforms = (GameObject[])FindObjectsOfType(typeof(GameObject));
		 for(int i =0; i< allTransforms.Length; i++) 
	     if (allTransforms[i].renderer != null && allTransforms[i].renderer.material.shader == Shader.Find("Reflective/Specular"))
	        if (performance == 0)
	        	allTransforms[i].renderer.material.shader = Shader.Find ("Specular");
	        else
	        	allTransforms[i].renderer.material.shader = Shader.Find ("Reflective/Specular");

	}

	public void OnGUI () {
		GUI.skin = Skin;
		CarText.text = mensajes[activeCar];

		GUI.Box (new Rect (Screen.width / 2 - 225, Screen.height + 150, 450,120), mensajes[activeCar]);
		
		GUI.Box (new Rect (Screen.width / 2 - 200, 50, 400,30), mensajes[mensaje]);
		GUI.Box (new Rect (Screen.width - 115, 90, 110,280), "");
		GUI.Label (new Rect (Screen.width - 125, 90, 100,32), "Select Car", "SimpleText");

		if (GUI.Button (new Rect (50, Screen.height - 50, 50, 50), "back", "button2")) {
			Application.LoadLevel(2);
		}

		if (GUI.Button (new Rect (0, 330, 100,25), "ROTATE", "SimpleText")) {
			factorRotacion = !factorRotacion;
		}

		// The side buttons jump straight to cars 0, 1 and 2: car 0 is always selectable, car 1
		// needs PlayerCar above 0 and car 2 needs it above 1, which matches the arrow-key rule.
		if (GUI.Button (new Rect (Screen.width - 110, 135, 100, 50), "", "PistaBot1")) {
			cars[activeCar].SetActiveRecursively(false);
			activeCar = 0;
			cars[activeCar].SetActiveRecursively(true);
			carExpo = cars[activeCar];
			// Reapplies the pose saved by the turntable so switching cars keeps the same viewing
			// angle.
			carExpo.transform.rotation = actualRotation;
			availableCar2 = activeCar;
			pasarela.BroadcastMessage("SetSelectCar", availableCar2);
			mensaje = 3;
			this.gameObject.audio.Play();			
		}
		if (GUI.Button (new Rect (Screen.width - 110, 215, 100, 50), "", "PistaBot1")) {
			cars[activeCar].SetActiveRecursively(false);
			activeCar = 1;
			cars[activeCar].SetActiveRecursively(true);
			carExpo = cars[activeCar];
			carExpo.transform.rotation = actualRotation;
			if (availableCar > 0) {
				availableCar2 = activeCar;
				pasarela.BroadcastMessage("SetSelectCar", availableCar2);
				mensaje = 3;
			}
			else {
				availableCar2 = -1;
				pasarela.BroadcastMessage("SetSelectCar", availableCar2);
				mensaje = 4;
			}
			this.gameObject.audio.Play();
		}
		if (GUI.Button (new Rect (Screen.width - 110, 300, 100, 50), "", "PistaBot1")) {
			cars[activeCar].SetActiveRecursively(false);
			activeCar = 2;
			cars[activeCar].SetActiveRecursively(true);
			carExpo = cars[activeCar];
			carExpo.transform.rotation = actualRotation;
			if (availableCar > 1) {
				availableCar2 = activeCar;
				pasarela.BroadcastMessage("SetSelectCar", availableCar2);
				mensaje = 3;
			}
			else {
				availableCar2 = -1;
				pasarela.BroadcastMessage("SetSelectCar", availableCar2);
				mensaje = 7;
			}
			this.gameObject.audio.Play();
		}

		if (activeCar == 0) {
			GUI.Box(new Rect(Screen.width - 125, 100, 128, 128), "" , "Car1");
		}
		else if (activeCar == 1) {
			GUI.Box(new Rect(Screen.width - 125, 180, 128, 128), "" , "Car2");
		}
		else if (activeCar == 2) {
			GUI.Box(new Rect(Screen.width - 125, 263, 128, 128), "" , "Car3");
		}

		if (availableCar2 > -1)
			nextLevel = availableTrack + 4;

		// While the target scene is still streaming, a percentage label takes the place of the
		// continue button; tmpS makes the loaded sound start only once.
		if (Application.CanStreamedLevelBeLoaded(nextLevel)) {

			if (tmpS == 0) 
			{
				if (!loadedSound.audio.isPlaying)
					loadedSound.audio.Play();
				tmpS = 1;
			}

			if (GUI.Button (new Rect(Screen.width / 2 - 100, Screen.height - 50 , 200, 50), "continue")) {
					// Sends the choice again just before loading so the shared selection matches
					// the car shown; a locked car cannot continue.
					if (availableCar2 > -1) {
						if (pasarela != null)
							pasarela.BroadcastMessage("SetSelectCar", availableCar2);					
						Application.LoadLevel(nextLevel);
					}
			}
		}
		else {
			GUI.Label (new Rect(Screen.width / 2 - 100, Screen.height - 70 , 200, 50), "loading", "Loading");	
			// A progress of 0.456 rounds to 46 and is shown as "46".
			float tmpLoad = Mathf.Round(Application.GetStreamProgressForLevel(nextLevel) * 100);
			string tmpText = tmpLoad.ToString();
			GUI.Box (new Rect(Screen.width / 2 - 30, Screen.height - 30 , 60, 25), tmpText, "label3");
		}
	}	
}
