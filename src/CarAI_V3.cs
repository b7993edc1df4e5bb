using UnityEngine;


[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class CarAI_V3 : MonoBehaviour {
	
	public static object startRace;
	
	public void StartRaceAll(object ControlStartRace){
		startRace = ControlStartRace; }
	
	//Skin
	public GUISkin Skin;
	
	//Message Final
	object finishRaceAll;
	public void FinishRaceAll(object finishRace){
		finishRaceAll = finishRace; }
	
	//Pasarela ENtre bucles
	public GameObject pasarela;
	
	//Sonidos Play
	public GameObject[] audioFx;
	
	//Modelos Assets
	public GameObject[] modelos;
	
	public bool assisted = true;
	
	//Materiales Modelos Assets
	public Material[] materiales;
		
	//Todos los Sonidos Engine
	public AudioClip[] engineSound;
	
	//Coche Model
	public GameObject[] Parts;
	
	//Opponents
	public GameObject[] opRacers;
	private int opRacerPos;
	
	//Generic Suspension Levers//
	public Transform leverRefFL;
	public Transform leverRefFR;
	public Transform leverRefBL;
	public Transform leverRefBR;
	
	public Transform palierFL;
	public Transform palierFR;
	public Transform palierBL;
	public Transform palierBR;
	

	
	public Transform palierRefFL;
	public Transform palierRefFR;
	public Transform palierRefBL;
	public Transform palierRefBR;
	
	
	//Asset A, Asset B
	public int modeloFisico;
	
	//Ruta Seleccionada
	public int pistaSeleccionada;
	
	//RPM Motor
	public int engineRPM;
	
	//Lever Specific Suspension//
	//ForwardFL
	public Transform springFL;
	public Transform springFR;
	public Transform springBL;
	public Transform springBR;
	
	public bool outOfTrack = false;
	
	
	//lEVERS
	
	public Transform leverFL;
	public Transform leverFR;
	public Transform leverBL;
	public Transform leverBR;
	
	public Transform DampInfFL;
	public Transform DampInfFR;
	public Transform DampInfBL;
	public Transform DampInfBR;
	
	public Transform DampSupFL;
	public Transform DampSupFR;
	public Transform DampSupBL;
	public Transform DampSupBR;
	
	
	//Model Physics
	public int mass;
	public float drag;
	public float cogY;
	public int minRPM;
	public int maxRPM;
	public int maxTorque;
	public int modelTorque;
	public float maxDragPista;
	public float maxDragGrass;
	public int shiftDownRPM;
	public int shiftUpRPM;
	public int maxSteer;
	public int clutch;
	public float[] gearRatios = new float[] {1f, 2, 1f};
	public int finalDriveRatio;
	public float velocidad = 0;
	
	//Wheels
	public Transform wheelFR;
	public Transform wheelFL;
	public Transform wheelBR;
	public Transform wheelBL;
	//Wheels Collider
	public WheelCollider collFR;
	public WheelCollider collFL;
	public WheelCollider collBR;
	public WheelCollider collBL;
	
	//Volante
	public Transform volante;
	
	public int traccion = 0; // FWD, RWD
	
	public bool autoPilot = true;
	public GameObject[] Pistas;
	public GameObject Pista;
	//Suspensions
	public float suspensionDistance;
	public int springs;
	public int dampers;
	public float wheelRadius;
	//Wheel Friction
	public float forwFrictionFW;
	public float sideFrictionFW;
	public float forwFrictionBW;
	public float sideFrictionBW;
	
	//FX
	public Transform groundDustEffect;
	
	//Global Settings
	public bool queryUserInput = true;

	//Pista
	object springLength;
	int Raceposition = 0;
	Vector3 trackPosition;
	
	//Mute Pos 1
	int soundMute = 1;
	
	int mute = 1;
	
	//Volumen FX 
	float volumenFX0 = 0f;
	
	//Control del Sistema Automatico
	int activeDirection = 0;
	
	//Variables para clamp y lerp
	float brake = 0f;
	
	object handbrake;
	float handBrakeForce = 0f;
	float steer = 0f;
	float motorCar = 0f;
	
	public bool onGround = false;
	
	private float wheelRPM;
	
	private int gear = 1;
	
	WheelData[] wheels;
	
	float wheelY = 0;
	
	int t1;
	int t2;
	
	float slip = 0;
	
	int switchPilot = 1;
	
	float diff;
	
	float contadorAtras;
	
	Vector3 direccion2;
	
	//Crear arrays
	Vector3[] verticesPista;
	
	int[] trianglesPista;
	
	float opRacerRelPos;
	
	object trianglesCurrent;
	object verticesCurrent;
	object lastTriangle;
	
	Transform hitTransform;
	
	//Reset
	Vector3? lastPos;
	Vector3 lastRot;
	int outOftrackTrigger = 0;
	float outOftrackTime = 0;
	
	float phantomTime = 0;
	bool phantomMode = false;
	
	float angulo3;
	
	Skidmarks skidmarks;
	int visionDistancia;
	int visionDistancia2;
	
	//Respiracion Vista		
	float giroRueda;
	
	//visionador Navegacion
	int factorVision;
	
	//
	int factorPista;
	
	
	int triangulo;
	
	//Intervalo tiempo para control de cambio de decición IA
	float timeLeft;
	float changeInterval = 0.4f;
	int flipFlop = -1;
	
	Vector3 alturaPista;

	
	int maxSpeed;


	float changeGearTime = 0f;
	
	bool changing = true; 
	
	string pistaActiva;

	bool actualCar;
	
	float relativePos = 0f;
	
	AudioSource collSound;
	
	bool tocado = false;
	
	
	
	int performance;
	
	Color bodyColor;
	
	Color centerlineColor;
	
	float ptmp = 0.6f;
	
	float pichUp = 0f;
	
	bool pichTop = false;
	
	//Motor Gameplay,Demo
	int gameMode;
	
	void Start () {
		//Crear tiempos iniciales de salida
		//Crear lograr acceder a los datos de la columna de otros scripts
		GameObject clasificacion = GameObject.Find("GameHUD");
		ControlTiempo racersTimes = (ControlTiempo)clasificacion.GetComponent("ControlTiempo");
		
		//Crear array con todos los coches menos el actual!
		var cont = 0;
		var carsAi = 0;
		// opRacers must already be sized to hold every racer except this one. Racers are matched
		// by name.
		while(carsAi < racersTimes.racers.Length){
			if(racersTimes.racers[carsAi].name != this.transform.name){
				opRacers[cont] = racersTimes.racers[carsAi];
				cont++;
			}
			carsAi++;
		}
		
		// Switches
		gearRatios = new float[] {4f, 4.5f, 3.7f, 3.2f, 3f};
		
		alturaPista = Vector3.zero;
		
		// Configurar
		timeLeft = changeInterval;
		
		finishRaceAll = false;
		
		if(queryUserInput){
			actualCar = true;
		}
		
		//Pasarela unity
		pasarela = GameObject.Find("PasaVariables");
		
		
		//Activate ModeloFisico
		foreach (GameObject modelo in modelos){
			modelo.SetActiveRecursively(false);
		}
		
		leverFL = transform.Find("BUG/1_Fixed/chasis/Main/LeverFL");
		leverFR = transform.Find("BUG/1_Fixed/chasis/Main/LeverFR");
		leverBL = transform.Find("BUG/1_Fixed/chasis/Main/LeverBL");
		leverBR = transform.Find("BUG/1_Fixed/chasis/Main/LeverBR");
		
		palierBR = transform.Find("BUG/1_Fixed/chasis/Main/palierBR");
		palierBL = transform.Find("BUG/1_Fixed/chasis/Main/palierBL");
		
		DampInfFL = transform.Find("BUG/1_Fixed/chasis/Main/LeverFL/DampInfFL");
		DampInfFR = transform.Find("BUG/1_Fixed/chasis/Main/LeverFR/DampInfFR");
		DampInfBL = transform.Find("BUG/1_Fixed/chasis/Main/LeverBL/DampInfBL");
		DampInfBR = transform.Find("BUG/1_Fixed/chasis/Main/LeverBR/DampInfBR");
		
		
		DampSupFL = transform.Find("BUG/1_Fixed/chasis/Main/DampSupFL");
		DampSupFR = transform.Find("BUG/1_Fixed/chasis/Main/DampSupFR");
		DampSupBL = transform.Find("BUG/1_Fixed/chasis/Main/DampSupBL");
		DampSupBR = transform.Find("BUG/1_Fixed/chasis/Main/DampSupBR");
		
		springFL = transform.Find("BUG/1_Fixed/chasis/Main/DampSupFL/SpringFL");
		springFR = transform.Find("BUG/1_Fixed/chasis/Main/DampSupFR/SpringFR");
		springBL = transform.Find("BUG/1_Fixed/chasis/Main/DampSupBL/SpringBL");
		springBR = transform.Find("BUG/1_Fixed/chasis/Main/DampSupBR/SpringBR");
		
		if(pasarela != null) {
			//Resetear Lap
			//ControlTiempo-Active
			PasaSeleccionCar pasaSeleccion = (PasaSeleccionCar)pasarela.GetComponent("PasaSeleccionCar");
			
			
			// These values come from the selection object. modeloFisico indexes modelos and picks
			// the physics preset below (0 to 2).
			modeloFisico = pasaSeleccion.pasaCar;
			pistaSeleccionada = pasaSeleccion.pasaTrack;
			activeDirection = pasaSeleccion.pasaDirection;
			performance = pasaSeleccion.performance;
			
			gameMode = pasaSeleccion.pasaMode;
			
			modelos[modeloFisico].SetActiveRecursively(true);
			
			
			//=======================CAMBIAR COLOR A GAMEPLAY!==========
			Parts = GameObject.FindGameObjectsWithTag("GetShadowColor");
			
			//Demo
			if(gameMode == 1){
				//Deben entrar desde Pasarelas
				bodyColor = pasaSeleccion.bodyColor;
				centerlineColor = pasaSeleccion.centerlineColor;
				
				Parts[0].renderer.material.color = new Color(bodyColor.r,bodyColor.g,bodyColor.b);
				Parts[1].renderer.material.color = new Color(centerlineColor.r,centerlineColor.g,centerlineColor.b);
			} else {
				switchPilot = 0;
			}
		}
		
		// Create Unique Start
		// Setear que el script es corespondiente sea el controlador 
		
		if(this.transform.name != "buggyP"){
			
			// Random.Range with ints excludes the upper bound, so this only gives -1 or 0.
			this.transform.position = this.transform.position+new Vector3(UnityEngine.Random.Range(-1,1),0,0);
		}
		
		//Turn On or Off Reflection Shadow
		Projector Sombria = (Projector)gameObject.GetComponentInChildren(typeof(Projector));
		
		int x = 0;
		
		//Colocar variables en el caso de la durabilidad del motor
		//Bug, Newe, DuneRead
		
		//Semiprofesional
		if(performance == 1){
			if(this.transform.name != "buggyP"){
				if(modeloFisico == 0 || modeloFisico == 1){
					x = 0;
				} else {
					x = 1;
				}
				Sombria.material = materiales[x];
			} else {
				Sombria.material = materiales[x];
				Sombria.active=	false;
			}
		
		//Profesional	
		} else {
			//Set Shadow
			Sombria.active = false;
			
			if(modeloFisico == 0 || modeloFisico == 1){
				x = 0;
			} else {
				x = 1;
			}
			Sombria.material = materiales[x];
		}
		
		
		//Sistema de selección automática el del canvas
		if(activeDirection == 0){
			Pista = Pistas[0];
		} else {
			Pista = Pistas[1];
		}
		
		//Test
		if (Pista != null) {
			//Array con las posiciones de los triangulos
			trackPosition = transform.position;
			
			var meshPista = ((MeshFilter)Pista.GetComponent(typeof(MeshFilter))).mesh;
			
			verticesPista = meshPista.vertices;
			
			trianglesPista = meshPista.triangles;
		} 
		// This line runs even when Pista is null, so it needs a track assigned.
		pistaActiva = Pista.name;
		
		//Respiracion de la vista
		visionDistancia = 8;
		
		//GiroRueda
		giroRueda = 0f;
		
		diff = UnityEngine.Random.value*20;
			
		contadorAtras = Time.time + 4f;
		
		//FactorPista
		if(Application.loadedLevel == 4){
			factorPista = 0;
		} else if(Application.loadedLevel == 5){
			factorPista = 2;
		} else if(Application.loadedLevel == 6){
			factorPista = 2;
		} else {
			factorPista = 0;
		}
		
		//Calcular multiplicador del efecto vision la pista en funcion de la velocidad y modelo
		factorVision = (modeloFisico*2);
		
		//Suspension delantera y trasera
		float suspensionFront = 0f;
		float suspensionBack = 0f;
		
		//Asset A - Estable - Paradoja
		if(modeloFisico == 0) {
			cogY = -0.9f;
			mass = 1400;
			drag = 0.1f;
			minRPM = 1700;
			maxRPM = 7500;
			modelTorque = 500;
			shiftDownRPM = 3000;
			shiftUpRPM = 6200;
			maxSteer = 30;
			springs = 6000;
			dampers = 200;
			wheelRadius = 0.4f;
			suspensionFront = 0.3f;
			suspensionBack = 0.3f;
			forwFrictionFW = 0.001f;
			sideFrictionFW = 0.001f;
			forwFrictionBW = 0.001f;
			sideFrictionBW = 0.001f;
			finalDriveRatio = 1;
			traccion = 1;
			clutch = 0;
			maxDragGrass = 0.6f;
			maxSpeed = 250;
		}
		
		//Asset B - Fuerte - Violencia
		if(modeloFisico == 1) {
			cogY = -0.9f;
			mass = 1400;
			drag = 0.1f;
			minRPM = 1700;
			maxRPM = 7500;
			modelTorque = 600;
			shiftDownRPM = 3000;
			shiftUpRPM = 6200;
			maxSteer = 30;
			springs = 6000;
			dampers = 200;
			wheelRadius = 0.4f;
			suspensionFront = 0.3f;
			suspensionBack = 0.3f;
			forwFrictionFW = 0.001f;
			sideFrictionFW = 0.001f;
			forwFrictionBW = 0.001f;
			sideFrictionBW = 0.001f;
			finalDriveRatio = 1;
			traccion = 1;
			clutch = 0;
			maxDragGrass = 0.6f;
			maxSpeed = 250;
		}
		
		//Asset C - Basico
		if(modeloFisico == 2) {
			cogY = -1.1f;
			mass = 1400;
			drag = 0.1f;
			minRPM = 1700;
			maxRPM = 7500;
			modelTorque = 700;
			shiftDownRPM = 3500;
			shiftUpRPM = 6800;
			maxSteer = 30;
			springs = 6000;
			dampers = 400;
			wheelRadius = 0.4f;
			suspensionFront = 0.3f;
			suspensionBack = 0.3f;
			forwFrictionFW = 0.001f;
			sideFrictionFW = 0.001f;
			forwFrictionBW = 0.001f;
			sideFrictionBW = 0.001f;
			finalDriveRatio = 1;
			traccion = 1;
			clutch = 0;
			maxDragGrass = 0.6f;
			maxSpeed = 250;
		}
		
		if(this.transform.name == "buggyP"){
			//Calculo de ganancia en funcion del modelo y a su dificultad!
			//Asset + difficulty + greenhills
			var modeloP = ((modeloFisico+1)*(pistaSeleccionada+1));
		
			//Link performance
			//Modificar torque directamente
			modelTorque = modelTorque+(30/modeloP);
			modelTorque = (int)Mathf.Round(modelTorque);
			
			collSound = GameObject.Find("CollSound").audio;
			
			collSound.Stop();
		}
		
		//Rigidbodys
		rigidbody.mass = mass;
		rigidbody.drag = drag;
		rigidbody.angularDrag = 1;
		
		rigidbody.centerOfMass = new Vector3(0, cogY, 0);
		
		rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		
		wheels = new WheelData[4];
		
		//Wheels
		//Configuración del tipo de rueda
		for(var w = 0;w<wheels.Length;w++){
			   wheels[w] =  new WheelData();
		}
		
		wheels[0].graphic = wheelFL;
		wheels[1].graphic = wheelFR;
		wheels[2].graphic = wheelBL;
		wheels[3].graphic = wheelBR;
		
		wheels[0].coll = collFL;
		wheels[1].coll = collFR;
		wheels[2].coll = collBL;
		wheels[3].coll = collBR;
		
		wheels[0].maxSteerAngle = maxSteer;
		wheels[1].maxSteerAngle = maxSteer;
		
		foreach (WheelData wheel in wheels) {
			if (wheel.graphic == null) {
				Debug.Log("You need to assign all four wheels for the car script!");
			}
			
			if (!wheel.graphic.transform.IsChildOf(transform) ) {
				Debug.Log("Wheels need to be children of the Object with the car script");
			}
		}
		//
		wheels[0].lever = leverFL;
		wheels[1].lever = leverFR;
		wheels[2].lever = leverBL;
		wheels[3].lever = leverBR;
		
		wheels[0].LeverInitRot = leverFL.localRotation;
		wheels[1].LeverInitRot = leverFR.localRotation;
		wheels[2].LeverInitRot = leverBL.localRotation;
		wheels[3].LeverInitRot = leverBR.localRotation;
		
		wheels[0].leverRef = leverRefFL;
		wheels[1].leverRef = leverRefFR;
		wheels[2].leverRef = leverRefBL;
		wheels[3].leverRef = leverRefBR;	
		
		wheels[0].DampInf = DampInfFL;
		wheels[1].DampInf = DampInfFR;
		wheels[2].DampInf = DampInfBL;
		wheels[3].DampInf = DampInfBR;	
		
		wheels[0].RefSup = DampSupFL;
		wheels[1].RefSup = DampSupFR;
		wheels[2].RefSup = DampSupBL;
		wheels[3].RefSup = DampSupBR;
		
		wheels[0].DampSup = DampSupFL;
		wheels[1].DampSup = DampSupFR;
		wheels[2].DampSup = DampSupBL;
		wheels[3].DampSup = DampSupBR;
		
		wheels[0].RefInf = DampInfFL;
		wheels[1].RefInf = DampInfFR;
		wheels[2].RefInf = DampInfBL;
		wheels[3].RefInf = DampInfBR;
		
		wheels[0].palier = palierFL;
		wheels[1].palier = palierFR;
		wheels[2].palier = palierBL;
		wheels[3].palier = palierBR;
		
		wheels[0].palierRef = palierRefFL;
		wheels[1].palierRef = palierRefFR;
		wheels[2].palierRef = palierRefBL;
		wheels[3].palierRef = palierRefBR;
		
		wheels[0].springScale = springFL;
		wheels[1].springScale = springFR;
		wheels[2].springScale = springBL;
		wheels[3].springScale = springBR;
		
		// The front rest lengths include an extra 0.1 offset that the rear ones do not have.
		wheels[0].springLength = DampSupFL.position.y + 0.1f - DampInfFL.position.y;
		wheels[1].springLength = DampSupFR.position.y + 0.1f - DampInfFR.position.y;
		wheels[2].springLength = DampSupBL.position.y - DampInfBL.position.y;
		wheels[3].springLength = DampSupBR.position.y - DampInfBR.position.y;
		
		//Configura Rigidbody
		foreach (WheelData wheel in wheels) {
			wheel.originalRotation = wheel.graphic.localRotation;
			
			var spring = wheel.coll.suspensionSpring;
			spring.spring = springs;
			wheel.coll.suspensionSpring = spring;
			
			spring = wheel.coll.suspensionSpring;
			spring.damper = dampers;
			wheel.coll.suspensionSpring = spring;
			
		}
		
		//Suspension distance
		wheels[0].coll.suspensionDistance = suspensionFront;
		wheels[1].coll.suspensionDistance = suspensionFront;
		wheels[2].coll.suspensionDistance = suspensionBack;
		wheels[3].coll.suspensionDistance = suspensionBack;
		
		var forward = wheels[0].coll.forwardFriction;
		forward.stiffness = forwFrictionFW;
		wheels[0].coll.forwardFriction = forward;
		
		forward = wheels[1].coll.forwardFriction;
		forward.stiffness = forwFrictionFW;
		wheels[1].coll.forwardFriction = forward;
		
		forward = wheels[2].coll.forwardFriction;
		forward.stiffness = forwFrictionBW;
		wheels[2].coll.forwardFriction = forward;
		
		forward = wheels[3].coll.forwardFriction;
		forward.stiffness = forwFrictionBW;
		wheels[3].coll.forwardFriction = forward;
		
		
		//Side
		var side = wheels[0].coll.sidewaysFriction;
		side.stiffness = sideFrictionFW;
		wheels[0].coll.sidewaysFriction = side;
		
		side = wheels[1].coll.sidewaysFriction;
		side.stiffness = sideFrictionFW;
		wheels[1].coll.sidewaysFriction = side;
		
		side = wheels[2].coll.sidewaysFriction;
		side.stiffness = sideFrictionBW;
		wheels[2].coll.sidewaysFriction = side;
		
		side = wheels[3].coll.sidewaysFriction;
		side.stiffness = sideFrictionBW;
		wheels[3].coll.sidewaysFriction = side;
		
		foreach (WheelData wheel in wheels) {
			wheel.coll.radius = wheelRadius;
		}
		
		wheelY = wheels[0].graphic.localPosition.y;
		
		gear = 1;
		
		if(traccion == 0) {
			t1 = 0;
			t2 = 1;
		} else {
			t1 = 2;
			t2 = 3;
		}
		
		//Turn Off/On Wav
		for(int j = 0; j <= audioFx.Length-1; j++){
			audioFx[j].audio.Stop();
		}
		
		//Dependiendo del modelo comprobar si esta activa la opción de performance(Servicio-TaskTruck)
		
		//Sonidos del motor
		if(modeloFisico == 0 && performance == 1){
			audio.clip = engineSound[0];
			audioFx[0].audio.volume = 0;
			audioFx[0].audio.Play();
		}
		//Sonidos del motor
		if(modeloFisico == 1 && performance == 1){
			audio.clip = engineSound[0];
			audioFx[0].audio.volume = 0;
			audioFx[0].audio.Play();
		}
		//Sonidos del motor
		if(modeloFisico == 2 && performance == 1){
			audio.clip = engineSound[1];
			audioFx[0].audio.volume = 0;
			audioFx[0].audio.Play();
		}
		
		audio.loop = true;
		audio.rolloffFactor = 0.2f;
		audio.Stop();
		
		//Seleccionar las marcas de derrape
		skidmarks = (Skidmarks)FindObjectOfType(typeof(Skidmarks));

		//Seteo del motor
		maxTorque = modelTorque;
	}
	
	void UpdateWheels () {
		var check = true;
		
		bool water = false;
		
		onGround = false;
		
		foreach (WheelData wheel in wheels) {
			//Rotar refTire
			wheel.rotation += wheel.coll.rpm / 60 * 360 * Time.fixedDeltaTime;
		 	//modificar texturizado de acuerdeo a la velocidad del motor
			wheel.rotation = Mathf.Repeat(wheel.rotation, 360);
			
			giroRueda = giroRueda-(wheel.coll.rpm/8000);
			
			if(steer < 0.6f){
				wheels[0].graphic.localRotation = Quaternion.Euler(0, wheels[0].coll.steerAngle*2, -5) * wheels[0].originalRotation;
				
				wheels[1].graphic.localRotation = Quaternion.Euler(0, wheels[1].coll.steerAngle*2, 5) * wheels[1].originalRotation;
			}
			
			wheel.graphic.renderer.material.SetTextureOffset ("_MainTex", new Vector2(giroRueda,0));
			wheel.graphic.renderer.material.SetTextureOffset ("_BumpMap", new Vector2(giroRueda,0));
			
			WheelHit hit = new WheelHit(); 
			//Sonido de derrape, provocados por falta de velocidad
			
			//Valores Hit|Rigid Body|Transform o Collider
			if(wheel.coll.GetGroundHit(out hit)){
				
				//Report estado de la rueda respecto al suelo, asfalto, grass o tierra
				if(hit.collider.tag == "Asfalt")
					onGround = true;
				
				//WaterSpace
				//Transform Collider
				RaycastHit[] ReportSalud = Physics.RaycastAll(wheel.graphic.position, new Vector3(0,-1,0), 50);
				
				//Control de la repeticion del eje de desplazamiento de las ruedas
				var wheelPos = wheel.graphic.localPosition.y - (Vector3.Dot(wheel.graphic.position - hit.point, transform.up) - wheel.coll.radius - 0.03f);
				
				var pos = wheel.graphic.localPosition;
				pos.y = wheelPos;
				wheel.graphic.localPosition = pos;
				
				//Calcular transporte de velocidad en funcion de las ruedas y el factor de las mismas
				velocidad = rigidbody.velocity.magnitude*3;
				
				if(ReportSalud.Length>0) {
					//Comprueba choque con el mesh del transform
					for(var i = 0; i < ReportSalud.Length; i++){
						if(ReportSalud[i].transform.name == "water"){
							water = true;
							break;
						} 
						water = false;
					}
				}
				
				//
				if(velocidad > 0 && onGround == check){
				
				if(!water){
				
					//Forma de identificar el derrape en el giro
					slip = hit.sidewaysSlip;
					
					var slip2 = hit.forwardSlip;
				
					if(onGround){
						if(Mathf.Abs(slip) > 3){
							volumenFX0 = wheelRPM/500*Mathf.Abs(slip)/15+Mathf.Abs(slip2)/40;
						} else {
							volumenFX0 = 0.5f;
						}

						
						volumenFX0 = Mathf.Clamp(volumenFX0,-1f,1f);
						//Volumen FX
						volumenFX0 = Mathf.Abs(volumenFX0);
					}
					
					//Pitch
					if(wheels[2].coll.isGrounded && wheels[3].coll.isGrounded)
					audioFx[0].audio.pitch = (wheelRPM/1000)*Time.timeScale+(Mathf.Abs(slip2)/40)*Time.timeScale;
					
					//Velocidad camber
					var side2 = (modeloFisico+4.9f)/(velocidad*2+1);
					
					var side3 = wheels[0].coll.sidewaysFriction;
					side3.stiffness = side2;
					wheels[0].coll.sidewaysFriction = side3;
					
					side2 = (modeloFisico+4.9f)/(velocidad*2+1);
					side3 = wheels[1].coll.sidewaysFriction;
					side3.stiffness = side2
					;
					wheels[1].coll.sidewaysFriction = side3;
					
					side2 = (modeloFisico+4.3f)/(velocidad*2+1);
					side3 = wheels[2].coll.sidewaysFriction;
					side3.stiffness = side2;
					wheels[2].coll.sidewaysFriction = side3;
					
					side2 = (modeloFisico+4.3f)/(velocidad*2+1);
					side3 = wheels[3].coll.sidewaysFriction;
					side3.stiffness = side2;
					wheels[3].coll.sidewaysFriction = side3;
					
					//Forward agarre sobre el paca
					var forward = Mathf.Abs(wheel.coll.rpm)/100000+0.001f;
					
					//Clamp el frenado
					if(brake > 0 && queryUserInput){
						forward = 0.1f;
					} else {
						// Forward stiffness is held between 0.001 and 0.01, and brake adds up to
						// 0.01 more. A braking player gets a fixed 0.1.
						forward = Mathf.Clamp(forward, 0.001f,0.01f)+(brake/100);
					}
					
					var forward2 = wheel.coll.forwardFriction;
					forward2.stiffness = forward;
					wheel.coll.forwardFriction = forward2;
					
					//Particle De Derrape
					if(Mathf.Abs(slip) > 8 || Mathf.Abs(slip2) > 14){
						groundDustEffect.position = hit.point;
						groundDustEffect.particleEmitter.worldVelocity = (rigidbody.velocity * 0.6f);
						groundDustEffect.particleEmitter.minSize = 1f;
						groundDustEffect.particleEmitter.maxSize = 2f;
						
						var x = (wheelRPM/20000) * hit.sidewaysSlip + (Mathf.Abs(slip2)/6);
						
						x = Mathf.Clamp(x,0,10);
						
						groundDustEffect.particleEmitter.minEmission = Mathf.Abs(x);
						groundDustEffect.particleEmitter.maxEmission = Mathf.Abs(x);
						
						groundDustEffect.particleEmitter.Emit ();
					}
					
					//Derrape centrado
					if(Mathf.Abs(slip) > 15 && skidmarks != null) {  //Cofig. Slip Skidmarks!
						// If the wheel's skipping sideways a lot, add a skid mark
						wheel.lastSkidMark = skidmarks.AddSkidMark(hit.point, hit.normal, Mathf.Abs(slip) - 15, //Cofig. Slip Skidmarks!
							wheel.lastSkidMark);
					} else {
						wheel.lastSkidMark = -1; 
					}
					
				//Sonido Agua
				} else {
					var side = (2.0f)/(velocidad+1);
					
					var sideSlip = wheel.coll.sidewaysFriction;
					
					sideSlip.stiffness = side;
					wheel.coll.sidewaysFriction = sideSlip;
					
					var forward = (wheel.coll.rpm)/550000+0.001f;
					
					var forwardSlip = wheel.coll.forwardFriction;
					
					forwardSlip.stiffness = forward;
					wheel.coll.forwardFriction = forwardSlip;
					}
				}
			}
			
			//Palancas de suspension
			
			//Sacar vector normal y hacia que se posicionen
			wheel.palier.LookAt(wheel.palierRef,wheel.palier.parent.up);
			wheel.lever.LookAt(wheel.leverRef,wheel.lever.parent.up);
			wheel.DampInf.LookAt(wheel.RefSup,wheel.DampInf.parent.up);
			wheel.DampSup.LookAt(wheel.RefInf,wheel.DampSup.parent.up);
			
			// The spring mesh is stretched on X by the ratio of the current damper-mount distance
			// to the rest length measured in Start.
			var ReduceXScale = (wheel.RefSup.position-wheel.RefInf.position).magnitude/wheel.springLength;
			
			var newScaleSpring = wheel.springScale.transform.localScale;
			newScaleSpring.x = ReduceXScale;
			wheel.springScale.transform.localScale = newScaleSpring;
		}
	}
	float CalcEngine(){
		// This sums two wheels and divides by 4, so it gives half their average. The shift points
		// below are tuned against that scale.
		var wheelAvg = (wheels[t1].coll.rpm + wheels[t2].coll.rpm) / 4;
		
		wheelRPM = wheelAvg;
		
		float rpmvalue = 0;
		
		return rpmvalue;
	}
	void AutomaticTransmission() {
		bool shiftingUp = false;
		
		if (wheels[t1].coll.isGrounded && wheels[t2].coll.isGrounded) {
			// The RPM depends on Time.deltaTime, so the shift points assume a fixed timestep. At a
			// deltaTime of 0.02 the factor is 2.
			engineRPM = (int)(wheelRPM * gearRatios[gear] * finalDriveRatio * Time.deltaTime * 100);
			
			//Comprobbador de cambio de marchas
			if (engineRPM > shiftUpRPM && gear < gearRatios.Length-1 ) {
				// An upshift also needs the speed to be above maxSpeed divided by the current
				// ratio. Example: in gear 1 with ratio 4.5, that is 250 / 4.5 ≈ 55.
				if(velocidad>maxSpeed/gearRatios[gear]){
					shiftingUp = true;
					
					if(changing == true && shiftingUp == true){
						// The upshift is delayed by 0.6 seconds. While changing is false,
						// FixedUpdate and AutoDrive bleed off throttle, which acts as a clutch
						// gap.
						changeGearTime = Time.time+0.6f;
						
						changing = false;
					}	
				}
			}
			
			if(Time.time > changeGearTime && changing == false){
				gear++;
				shiftingUp = false;
				changing = true;
			}
			
			if (engineRPM < shiftDownRPM && gear > 1 && !shiftingUp) {
				gear--;
			}
		} else {
			// When the driven wheels are in the air, the RPM follows the throttle instead of the
			// wheel speed.
			engineRPM = (int)(engineRPM + motorCar * gearRatios[gear] * finalDriveRatio * Time.deltaTime * 800);
		}
		
		if (engineRPM > maxRPM) { 
			engineRPM = maxRPM;
		}
		if (engineRPM < minRPM) {
			engineRPM = minRPM;
		}
	}
	
	void HandlePhysics () {
		var check = true;
		
		//Caso contrario distinto que el assist este activado
		float brakeForce = 0;
		
		//Selector LowMaxSteeringRat => MoreTraction/LowMaxSteeringRat => MorerMaxSteering
		if(queryUserInput == check) {
			if(rigidbody.velocity.magnitude > 15){   //En funcion de la velocidad que debe de variar?? y mas en angeles de visión.
				
				if (steer > 0) {
					// Above 15 m/s the steering angle is divided by speed/15. Example: at 30 m/s
					// the angle is half. The inner wheel gets 60 percent of the angle.
					wheels[0].coll.steerAngle = maxSteer * steer * 0.6f / (rigidbody.velocity.magnitude/15);
					wheels[1].coll.steerAngle = maxSteer * steer / (rigidbody.velocity.magnitude/15);
				} else {
					wheels[0].coll.steerAngle = maxSteer * steer / (rigidbody.velocity.magnitude/15);
					wheels[1].coll.steerAngle = maxSteer * steer * 0.6f / (rigidbody.velocity.magnitude/15);
				}
				
			} else {
				if (steer > 0) {
					wheels[0].coll.steerAngle = maxSteer * steer * 0.6f;
					wheels[1].coll.steerAngle = maxSteer * steer;
				} else {
					wheels[0].coll.steerAngle = maxSteer * steer;
					wheels[1].coll.steerAngle = maxSteer * steer * 0.6f;
				}
			}
		} else {
			if (steer > 0) {
					wheels[0].coll.steerAngle = maxSteer * steer * 0.6f;
					wheels[1].coll.steerAngle = maxSteer * steer;
			} else {
					wheels[0].coll.steerAngle = maxSteer * steer;
					wheels[1].coll.steerAngle = maxSteer * steer * 0.6f;
			}
		}
		
		// startRace is stored as an object, so object.Equals is used for the comparison. While it
		// holds anything other than boxed true, no motor torque is applied.
		if(object.Equals(startRace, true)){
				if(wheels[t1].coll.isGrounded && wheels[t2].coll.isGrounded) {
					
					wheels[t1].coll.motorTorque = maxTorque * motorCar * gearRatios[gear];
					wheels[t2].coll.motorTorque = maxTorque * motorCar * gearRatios[gear];
				}
			}
		
		//Brake Clamp de seguridad
		if (brake > 0.01f) {
			if(queryUserInput){
				//incrementar el control de brake en ejecución AutoDrive()
				brakeForce = 300;
			} else {
				brakeForce = 300;
			}

		} else {
			brakeForce = (int)handBrakeForce;
		}
		
		//Transmisión
		if (gear > 0) {
			// Brake torque is only written while gear > 0. The gear never drops below 1 in
			// AutomaticTransmission.
			wheels[0].coll.brakeTorque = brakeForce + handBrakeForce;     
			wheels[1].coll.brakeTorque = brakeForce + handBrakeForce;
			wheels[2].coll.brakeTorque = brakeForce + handBrakeForce;
			wheels[3].coll.brakeTorque = brakeForce + handBrakeForce;
		} else {
			brake = 0f;
		}
	}
	
void Update () {
		var c = true;
		
		if(gameMode == 1){
			//Comprobar
			if(this.transform.name == "buggyP"){
				if(switchPilot == 0){
					queryUserInput = false;
				} else if(object.Equals(finishRaceAll, false)){
					queryUserInput = true;
				}
			}
			
			// Pressing p flips soundMute between 1 and -1.
			if(Input.GetKeyDown("p") && mute == 1)
			soundMute = this.soundMute*-1;
		}
		
		trackPosition = transform.position;
		
		var steerAux = steer+0.5f;
		steerAux = Mathf.Clamp(steerAux,0.1f,0.9f);
		
		// The steering wheel animation is driven by steer mapped into the range 0.1 to 0.9.
		animation["volante"].normalizedTime = steerAux;
		
		//Sonido Motor FX
		 if(object.Equals(startRace, true)){
			 var spit =  0.5f+(0.0001f * engineRPM)*Time.timeScale;
			 spit = Mathf.Clamp(spit, 0.5f, 2f);
			 audio.pitch = spit;
		 } else {
			 
			 // Before the start the engine pitch revs up to a random peak between 0.6 and 1.1 and
			 // then falls back to 0.5, in steps of 0.05 per frame.
			 if(0.5f+pichUp < ptmp && pichTop == false){
				 
				 pichUp = pichUp+(0.05f*Time.timeScale);
				 
				 audio.pitch = 0.5f+pichUp;
				 audio.volume = audio.pitch/2;
				 
				 if(0.5f+pichUp < ptmp){
					 
				 } else {
					 pichTop = true;	 
				 }
				 
			 } else if(pichTop == c){
				 
				 pichUp = 0;
				 
				 audio.pitch = audio.pitch-(0.05f*Time.timeScale);
				 audio.volume = audio.pitch/2;
				 
				 if(audio.pitch > 0.5f){
					 
				 } else {
					 ptmp = UnityEngine.Random.Range(0.6f,1.1f);
					 pichTop = false;
				 }
			 }
		 }
		
		//Mute
		//interruptor .Volumen Motor
		if(soundMute == -1){
			audio.volume = 0;
			audioFx[0].audio.volume = 0;
		} else {
			//Control de perdida de velocidad
			audio.volume = audio.pitch/2;
			
			audio.volume = Mathf.Clamp01(audio.volume);
			
			audioFx[0].audio.volume = volumenFX0;
		}
	}
	
	void FixedUpdate () {
		//Datos Control
		if(object.Equals(startRace, true)){
			if(queryUserInput) {
				brake = Mathf.Clamp01(Input.GetAxis("HandBrake"));
				
				steer = Input.GetAxis("Horizontal");
				
				if(this.velocidad < maxSpeed){
					if(!changing){
						motorCar -= Time.deltaTime;
					} else {
						if(brake == 0){
							motorCar = Mathf.Clamp(Input.GetAxis("Vertical"),-1,1);
						} else {
							motorCar = 0;
						}
					}
				} else {
					motorCar -= 0.1f;
				}
				
				if(!outOfTrack){
					rigidbody.drag = 0.1f;
				} else {
					rigidbody.drag = 0.1f;
				}
			}
			
			// When the car is airborne, throttle is zeroed and angular drag is removed.
			if(onGround == false){
				rigidbody.angularDrag = 0f;
				motorCar = 0f;
			} else {
				rigidbody.angularDrag = 1f;
			}
			
			CalcEngine();
			AutomaticTransmission();
		} else {
			
			// Before the start the car holds full brake and forces the rigidbody to sleep every
			// physics step.
			brake = 1f;
			
			//Evitar fallo del rigidbody
			rigidbody.Sleep();

		}
		
		// After the finish the car is taken from the player and its torque is capped at 250.
		if(object.Equals(finishRaceAll, true)){
			queryUserInput = false;
			maxTorque = 250;
		}
		
		// HandlePhysics runs before UpdateWheels so that friction and torque changes apply in the
		// same step.
		HandlePhysics();
		UpdateWheels ();
		
		if(object.Equals(startRace, true)){
			AutoDrive();
		}
	}
	
	//Recuperar el buggy cuando esta fuera de la pista o parado
	void LateUpdate () {
		var check = true;
		
		//Comprobar si esta activo el test para recuperar el buggy
		if(lastPos != null){
			var restPos = lastPos.Value;
			
			//Solo si el buggy esta fuera de la pista
			if(outOfTrack == check || rigidbody.velocity.sqrMagnitude < 0.02f){
				if(outOftrackTrigger == 0){
					//Añadir al setup cuando tarda en quedarse quieto 
					phantomMode = true;
					motorCar = 0;
					if(queryUserInput) {
						outOftrackTime = Time.time+3;
						phantomTime = Time.time+5;
					} else {
						outOftrackTime = Time.time+1;
						phantomTime = Time.time+3;
					}
					outOftrackTrigger = 1;
				} 
				if(Time.time > outOftrackTime && outOftrackTrigger == 1) {
					collider.isTrigger = true;
						
					//Restaurar Angulo y Rotarlo
					rigidbody.velocity = Vector3.zero;
					transform.position  = restPos;
					// The car is turned so that its back faces the stored track direction. This
					// matches the 180-minus-angle convention used in AutoDrive.
					transform.rotation = Quaternion.FromToRotation((-Vector3.forward),lastRot);
						
					//Resetear el model de las palancas
					for(var e = 0;e<wheels.Length;e++){
						wheels[e].lever.localRotation = wheels[e].LeverInitRot; //Cero (Se resetea)
					}
						
					// Resetting the trigger lets the timer start again if the car is still stuck.
					outOftrackTrigger = 0;
				} 
			
				if( Input.GetKey("r") && queryUserInput){
					phantomTime = Time.time+2;
					collider.isTrigger = true;
					
					//Restaurar Angulo y Rotarlo
					rigidbody.velocity = Vector3.zero;
					transform.position  = restPos;
					transform.rotation = Quaternion.FromToRotation((-Vector3.forward),lastRot);
						
					//Resetear el model de las palancas
					for(var e = 0;e<wheels.Length;e++){
						wheels[e].lever.localRotation = wheels[e].LeverInitRot; //Cero (Se resetea)
					}
						
					outOftrackTrigger = 0;
				}
			} else {
                outOftrackTrigger = 0;
			}
	
			//Test Colisionador
			if(Time.time > phantomTime && phantomMode == check){
				collider.isTrigger = false;
				phantomMode = false;
			}
		}
	}
	
	void AutoDrive() {
		//Manejar los limites de vision en funcion de la velocidad y la geometria del mesh
		visionDistancia = (int)(Mathf.Round(rigidbody.velocity.magnitude/4)*4);
		visionDistancia2 = (int)(Mathf.Round(rigidbody.velocity.magnitude/4)*8);
		
		//Proceso de Colisionador de detección de pista
		
		var down = -transform.up;
		
		//Lista de coordenadas por si falla la generacion
		var hits = Physics.RaycastAll(rigidbody.position, down, 50);
		
		//Vertices cercanos, lejanos y fin de poligono
		Vector3 v1 = Vector3.zero, v2 = Vector3.zero, v3 = Vector3.zero;
		Vector3 v4 = Vector3.zero, v5 = Vector3.zero, v6 = Vector3.zero;
		Vector3 vm = Vector3.zero, vm2 = Vector3.zero, vm3 = Vector3.zero;
		
		if(hits.Length > 0) {
			for(var i = 0; i < hits.Length; i++){
				//Si se ha producido el choque entonces...
				if(hits[i].collider.name == pistaActiva){
					
					//Crear Alturas Comparables
					alturaPista = hits[i].point;
					
					outOfTrack = false;
					
					//Show pos
					triangulo  = hits[i].triangleIndex;
					
					var triangle = hits[i].triangleIndex;
					
					Raceposition = triangulo;
					
					//Factor de vision de la pista
					if(triangulo + visionDistancia >= (trianglesPista.Length/3)-1){
						//Reset de los registros
						triangulo  = Raceposition - (trianglesPista.Length/3);
					}
					
					//static algoritmo de referencia estatico
					if(triangle + visionDistancia2 >= (trianglesPista.Length/3)-1) {
						triangle = triangle - (trianglesPista.Length/3);
					}
					
					//Vertices cercanos
					v1 = VerticePista(triangulo + visionDistancia, 0);
					
					v2 = VerticePista(triangulo + visionDistancia, 1);
					v3 = VerticePista(triangulo + visionDistancia, 2);
					
					//Vertices Lejanos
					v4 = VerticePista(triangle + visionDistancia2, 0);
					v5 = VerticePista(triangle + visionDistancia2, 1);
					v6 = VerticePista(triangle + visionDistancia2, 2);
					
					//Vertices Fin De poligono
					vm = VerticePista(triangulo + 2, 0);
					vm2 = VerticePista(triangulo + 2, 1);
					vm3 = VerticePista(triangulo + 2, 2);
					
					hitTransform = hits[i].collider.transform;
					
					//Igualar posiciones de vertices
					v1 = hitTransform.TransformPoint(v1);
					
					v2 = hitTransform.TransformPoint(v2);
					v3 = hitTransform.TransformPoint(v3);
					
					v4 = hitTransform.TransformPoint(v4);
					
					v5 = hitTransform.TransformPoint(v5);
					v6 = hitTransform.TransformPoint(v6);
					
					
					vm = hitTransform.TransformPoint(vm);
					
					vm2 = hitTransform.TransformPoint(vm2);
					vm3 = hitTransform.TransformPoint(vm3);
					
					break;
				} else {
					outOfTrack = true;
				}
			}
		}
		
		//
		if(outOfTrack == false){
			//Limitador velocidad, si no dar motor
			if(this.velocidad < maxSpeed){
				//Si no esta activado querry.... el auto-trigger switch para enganchar el control
				if(!queryUserInput){
					if(!changing){
						if(motorCar > 0 || brake > 0.01f){
							motorCar -= Time.deltaTime;
						}
					} else {
						//Condición controll Pista o pavimento
						if(onGround){
							motorCar += Time.deltaTime*10;
							motorCar = Mathf.Clamp01(motorCar);
						}
					}
				}
			} else {
				motorCar -= 0.1f;
			}
			
			Vector3 direccion;
			Vector3 medio;
			float diff1;
			float diff2;
			float steerTarget = 0f;
			
			// Odd and even triangle indices take different vertex pairs as the track direction.
			// This relies on the track mesh being built so that each quad is split into two
			// triangles in a fixed order.
			if((triangulo % 2) == 0){
				direccion2 = v1 - v3;
				
				direccion = v4 - v6; 
				
				medio = vm + (vm2 - vm) / 2;
				
				// This is the respawn point that LateUpdate uses, 2 units above the midpoint of
				// the quad edge ahead. Setting it also makes lastPos non-null, which turns on the
				// recovery logic.
				lastPos = new Vector3(medio.x,medio.y+2,medio.z);
				
				//Direccion de los angulos
				diff1 = Vector3.Angle(direccion2, transform.forward);
				diff2 = Vector3.Angle(direccion, transform.forward);
				
				angulo3 = diff1;
				
				lastRot = direccion2;
			} else {
				direccion2 = v2 - v3;
				
				direccion = v5 - v6; 
				
				medio = vm2 + (vm - vm2) / 2;
				
				lastPos = new Vector3(medio.x,alturaPista.y+2,medio.z);
				
				diff1 = Vector3.Angle(direccion2, transform.forward);
				diff2 = Vector3.Angle(direccion, transform.forward);
				
				angulo3 = diff1;
				
				lastRot = direccion2;
			}
			
			// Vector3.Angle returns a value from 0 to 180. The edge vectors point against the
			// car's forward, so 180 minus the angle gives the deviation from straight ahead.
			angulo3 = 180-angulo3;
			diff2 = 180-diff2;
			
			//RAYO cRUZADO
			var dirVector = Vector3.Cross(direccion2, transform.forward).normalized;
			var dirVector2 = Vector3.Cross(direccion, transform.forward).normalized;
			
			// The sign of the cross product's y component gives the turn side. Dividing by 90
			// makes a 90 degree deviation equal full lock, before the clamp to -1..1.
			if(dirVector.y != 0){
				var a = dirVector.y/Mathf.Abs(dirVector.y);
				
				steerTarget = (angulo3*a/90);
				
				//Inercia en curva
				if(!queryUserInput){
					// The lerp factor grows with speed. Example: at velocidad 18 the factor is
					// 1.0, so steer jumps straight to the target; when the car is stopped it moves
					// only 10 percent per step.
					steer = Mathf.Lerp(steer,steerTarget, velocidad/20+0.1f);
					steer = Mathf.Clamp(steer,-1,1);
				}
			}
			
			if(dirVector2.y != 0){
				var b = dirVector2.y/Mathf.Abs(dirVector2.y);
				
				diff2 = (diff2*b/45);
				
				diff2 = Mathf.Abs(diff2);
				
				//Set angulo
				steerTarget = Mathf.Abs(steerTarget);
				
				// The factor of 10000 makes brakeControl large. Example: with a gap of 1.5 and
				// velocidad 100, brake is 2000 / 15000 = 0.13.
				var brakeControl = Mathf.Abs(diff2-steerTarget)*10000;
				
				if(!queryUserInput){
					if(diff2-steerTarget > 1.4f) {
					brake = ((velocidad*20))/brakeControl;
					
					brake = Mathf.Clamp01(brake);
					} else {
						//Frena en la lejania y libera en la proximidad
						brake = 0;
					}
					
				} else {
					brake = 0;
				}
			}
			
			//Mecanismo adelantamiento
			//relativeRacePos
			
			var back = (rigidbody.position-vm2);
			var front = (rigidbody.position-vm);
			
			if(!queryUserInput && velocidad > 30){
			
				// The sign of relativePos says whether the car sits nearer the vm side or the vm2
				// side of the quad. Rival cars read this value to choose which way to steer
				// around.
				if(back.magnitude > front.magnitude){
					relativePos = (back.magnitude-front.magnitude);
					
					steer = steer-(0.2f/front.magnitude);
				} else {
					relativePos = (back.magnitude-front.magnitude);
					
					steer = steer+(0.2f/back.magnitude);
				}
			}
			
			//Acceder a las variables de los demas coches!
			//Comprobar con el resto--->
			var rc = 0;
			while(rc < opRacers.Length){
				opRacerPos = ((CarAI_V3)opRacers[rc].GetComponent("CarAI_V3")).Raceposition;
				
				//Acceder a lelatica
				opRacerRelPos = ((CarAI_V3)opRacers[rc].GetComponent("CarAI_V3")).relativePos;
				
				//Chequeo de atrás
				//Eje OX
				if(opRacerPos - Raceposition > 0 && opRacerPos - Raceposition < 15){
					
					if(opRacerRelPos>0){
						steer = steer-(0.3f/front.magnitude);
					} else {
						steer = steer+(0.3f/back.magnitude);
					}
					
					// tocado is set in OnCollisionStay, and it is cleared here only after it has
					// added 0.1 to the brake.
					if(tocado){
						brake += 0.1f;
						
						tocado = false;
					}
					
				}
				
				rc++;
			}
		}
	}
	
	// Vertice de un triangulo de la pista; los indices fuera de rango dan la vuelta al circuito
	Vector3 VerticePista(int triangle, int vertex) {
		int count = trianglesPista.Length;
		return verticesPista[trianglesPista[((triangle*3 + vertex) % count + count) % count]];
	}
	
	void OnCollisionStay(Collision collision) {
		if(collision.rigidbody){
			tocado = true;
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		
		if(this.transform.name == "buggyP"){
			collSound.volume = collision.relativeVelocity.magnitude/5;
			
			collSound.volume = Mathf.Clamp01(collSound.volume);
			
			collSound.Play();
		}
	}
	
	void OnGUI(){
		var check = true;
		
		GUI.skin = Skin;
		
		// Every 0.4 seconds flipFlop switches between 1 and -1. This makes the off-track label
		// blink. OnGUI runs once per GUI event; only the repaint takes the frame's time off.
		if(Event.current.type == EventType.Repaint)
			timeLeft -= Time.deltaTime;
		
		if(timeLeft < 0f){
			flipFlop = flipFlop* -1;
			timeLeft = changeInterval;
		}
		
		if(this.transform.name == "buggyP"){
			if(outOfTrack == check && flipFlop == 1){
				GUI.Label (new Rect(Screen.width/2-200, 40, 400, 100), "Out of the Trak","label4"); 
			}
		}
	}
}
