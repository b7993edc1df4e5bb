/*
 * Switches among the race cameras, keeping only one active and setting its motion blur from the
 * performance setting. Start reads settings from PasaSeleccionCar and the racers from
 * ControlTiempo, then picks the start camera for the race direction. After eleven seconds Update
 * moves to camera 1. In practice mode (gameMode 1), the C key cycles through cameras. In any other
 * mode, a timer advances the view, and the camera then follows the tracked car among cameras 3 and
 * up. Each frame, "Distant" renderers far from the view are hidden; with performance 1, nearby
 * fake shadow projectors are turned off.
 */
using UnityEngine;

public class MultiCamara : MonoBehaviour {
	
	public GameObject[] cameras;
	public int camaraActiva = 0;
	public int activeDirection = 0;
	private float tiempo;
	private float interpolatorTime;
	private bool start ;
	public GameObject[] distantObject;
	public GameObject[] fakeShadow;
	private int performance;
	private int gameMode;
	public GameObject[] racers;
	private object RacerPosition;
	private int targetCar;
	private ControlTiempo RacersScript;
	private int camaraTrack;
	private int incamera = 0;
	private float randomCamera ; 
	void Start (){
	start = false;
	interpolatorTime = 0;
	// cambioCamara, called later in Start, sets tiempo again, so this value is replaced at once.
	tiempo = Time.time + 11;
	
	distantObject = GameObject.FindGameObjectsWithTag("Distant");
	fakeShadow = GameObject.FindGameObjectsWithTag("FakeShadow");
	
	GameObject pasa;
	pasa = GameObject.Find ("PasaVariables");
	PasaSeleccionCar pasaSeleccion;
	pasaSeleccion = (PasaSeleccionCar)pasa.GetComponent ("PasaSeleccionCar");
	
	performance = pasaSeleccion.performance;
	gameMode = pasaSeleccion.pasaMode;
	activeDirection = pasaSeleccion.pasaDirection;
	
	GameObject gameTimer;
	gameTimer = GameObject.Find ("GameHUD");
	
	
	RacersScript = (ControlTiempo)gameTimer.GetComponent ("ControlTiempo"); 	
	racers = RacersScript.racers;
	
	GameObject startCamera;
	GameObject startCameraNot;
	
	
	if (activeDirection == 0)
	{  
	startCamera = GameObject.Find ("StartCameraN"); 
	startCameraNot = GameObject.Find ("StartCameraR"); 
	startCameraNot.active = false;
	}
	else 
	{  
	startCamera = GameObject.Find ("StartCameraR"); 
	startCameraNot = GameObject.Find ("StartCameraN"); 
	startCameraNot.active = false;
	}
	
		
	
	
	
	
	// The start camera found in the scene overwrites slot 0, so the cameras array needs at least
	// one entry.
	cameras[0] = startCamera;
		foreach(GameObject j in cameras) {
		j.active = false;
	}
	cameras[0].active = true;
	camaraActiva = 0;
	camaraTrack = 3; //Default active camera 
	cambioCamara();
	
	if(performance == 0){
			((Behaviour)cameras[camaraActiva].GetComponent("MotionBlur")).enabled = false;
		}else{
			((Behaviour)cameras[camaraActiva].GetComponent("MotionBlur")).enabled = true;
		}
	
	}
	
	
	
	void Update () {
		
		// interpolatorTime only counts up until it reaches 11; the start flag makes the switch to
		// camera 1 happen once.
		if(interpolatorTime >= 11 && start == false)
			{
		camaraActiva=1;
		cambioCamara();
		start=true;
			}else{
			interpolatorTime += Time.deltaTime;
			}
	
	//Ese codigo es para el modo practice
	if(gameMode == 1)
	{
	
	if(Input.GetKeyDown("c") && start == true)
			{
			// Wraps from the last camera back to 1, skipping the start camera at 0; with five
			// cameras the order is 1, 2, 3, 4, 1.
			if (camaraActiva < cameras.Length-1)
				{
				camaraActiva+=1;
				cambioCamara();
				}else{
				camaraActiva=1;
				cambioCamara();
			}
			}
	
	}
	else
	{
		
		
		
		targetCar = RacersScript.targetCar;
		Transform trackingCar = racers[targetCar].transform;
		int i;
	
	
		// Of the trackside cameras from index 3 on, the last one within 50 units of the tracked
		// car wins. If none is close, the earlier value (3 at first) is kept.
		for(i=3; i<cameras.Length; i++){	//Esta variable es para enfocar a los carros en los puntos donde sucede la acción
			
			if (Vector3.Distance(cameras[i].transform.position, trackingCar.position) <50){
			camaraTrack = i;}
		}
		
		// Cameras 1 and 2 each hold for the ten seconds set in cambioCamara, then the view moves
		// up until index 3, where car following takes over.
		if(Time.time > tiempo && start == true && camaraActiva < 3 && incamera == 0)
			{
			camaraActiva+=1;
			cambioCamara();
			}else{
				if(start == true && camaraActiva > 2)
					{
						if (camaraTrack != camaraActiva)
						{
						camaraActiva = camaraTrack;
						cambioCamara();
						}
					
						// randomCamera is a whole number from 3 to 5. When it equals the tracked
						// camera, the view jumps back to camera 1, and the timer again walks it up
						// to 3.
						if (randomCamera == camaraTrack)
						{
						camaraActiva = 1;
						cambioCamara();
						}
					}
			}
			
		
	
	}	
		
		
		// Renderers tagged Distant are shown only within 15 units of the active camera.
		foreach(GameObject j in distantObject) {
		if (Vector3.Distance(cameras[camaraActiva].transform.position, j.transform.position) > 15)
			{
			j.renderer.enabled = false;
			}else{
			j.renderer.enabled = true;
			}
		}
		
		// With performance 1, projectors within 10 units of the view are off and the rest on;
		// otherwise they are left unchanged.
		if (performance == 1){
		foreach(GameObject k in fakeShadow) {
			if (Vector3.Distance(cameras[camaraActiva].transform.position, k.transform.position) <10)
			{
			((Behaviour)k.GetComponent("Projector")).enabled = false;
			}else{
			((Behaviour)k.GetComponent("Projector")).enabled = true;
			}
		}
		}
		
	
	}
	
	public void cambioCamara(){
	
		foreach(GameObject j in cameras) {
		j.active = false;
		}
		cameras[camaraActiva].active = true;
		
		if(performance == 0){
			((Behaviour)cameras[camaraActiva].GetComponent("MotionBlur")).enabled = false;
		}else{
			((Behaviour)cameras[camaraActiva].GetComponent("MotionBlur")).enabled = true;
		}
		
		// Random.Range with int bounds excludes the upper one, giving 3, 4 or 5.
		randomCamera = Random.Range(3, 6);
		randomCamera = Mathf.Round(randomCamera);
		
		// Each switch restarts the ten-second wait used by the timed advance in Update.
		tiempo = Time.time + 10;
		
	
	}
	
}
