// The host's builders: for each level index that the scripts load, the objects and components
// that the scripts of that level look up, with the values their fields need. The engine's level
// files are not part of the project; art is a blank placeholder.
using System;
using UnityEngine;

/// <summary>
/// Engine.Load runs each builder inside Engine.Build, which holds back Awake and Main until the
/// builder returns, so every field set here is in place when the scripts wake.
/// </summary>
public static class Levels
{
	/// <summary>
	/// Forty quads make the ring, each spanning 9 degrees of the circle. A quad index also serves
	/// as a place along the lap in OnTrack, so 10 quads are a quarter lap.
	/// </summary>
	public const int Quads = 40;
	/// <summary>
	/// TrackRadius is the centre line, so with a width of 10 the asphalt runs from radius 55 to 65.
	/// </summary>
	public const float TrackRadius = 60f, TrackWidth = 10f;

	public static void Build(int level)
	{
		switch (level)
		{
			case 0: Menu(); break;
			case 1: Mode(); break;
			case 2: Track(); break;
			case 3: Car(); break;
			// All four race indices get the same scene. The driving direction is read inside Race,
			// not taken from the index.
			case 4: case 5: case 6: case 7: Race(); break;
			// Because this throw happens inside Engine.Build, its finally still wakes whatever was
			// made before it.
			default: throw new ArgumentOutOfRangeException("level", level, "no such level");
		}
	}

	/// <summary>
	/// The parent is set before localPosition, so the position is relative to the parent; with a
	/// null parent it is a world position. Components are added in the order given.
	/// </summary>
	public static GameObject Obj(string name, Transform parent, Vector3 localPosition, params Type[] components)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static GameObject Obj(string name, params Type[] components) { return Obj(name, null, Vector3.zero, components); }

	static void Menu()
	{
		// InitPrefs keeps this object across loads, and Race finds it again by this name to read
		// the chosen direction.
		Obj("PasaVariables", typeof(InitPrefs), typeof(PasaSeleccionCar));
		var menu = Obj("Menu").AddComponent<MenuInicio>();
		menu.nextLevel = 1;
		menu.logo = Obj("Logo", typeof(GUITexture)).GetComponent<GUITexture>();
		menu.loadedSound = Obj("LoadedSound", typeof(AudioSource));
		menu.TestObject = Obj("GraphicTest", typeof(GraphicTest));
	}

	static void Mode()
	{
		var mode = Obj("SelectMode").AddComponent<SelectMode>();
		mode.nextLevel = 2;
		mode.loadedSound = Obj("LoadedSound", typeof(AudioSource));
		mode.ModeText = Obj("ModeText", typeof(GUIText)).GetComponent<GUIText>();
		Obj("Test", typeof(GraphicTest));
		Obj("Luz Solar", typeof(Light));
	}

	static void Track()
	{
		var select = Obj("SelectTrack", typeof(AudioSource)).AddComponent<SelectTrack>();
		// Three empty objects stand for the selectable tracks; only their names and order are
		// given.
		select.tracks = new[] { Obj("B Ring"), Obj("Twister One"), Obj("Twister Two") };
		select.trackText = Obj("TrackText", typeof(GUIText)).GetComponent<GUIText>();
		select.nextLevel = 3;
		select.loadedSound = Obj("LoadedSound", typeof(AudioSource));
		Obj("Luz Solar", typeof(Light));
	}

	static void Car()
	{
		var select = Obj("SelectCar", typeof(AudioSource)).AddComponent<SelectCar>();
		select.cars = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			select.cars[i] = Obj("Car" + i, typeof(Renderer));
			// The first read of material makes this renderer's own material, whose shader is then
			// swapped, so each car ends up with its own reflective material.
			select.cars[i].renderer.material.shader = Shader.Find("Reflective/Specular");
		}
		select.CarText = Obj("CarText", typeof(GUIText)).GetComponent<GUIText>();
		select.loadedSound = Obj("LoadedSound", typeof(AudioSource));
		Obj("Luz Solar", typeof(Light));
		Obj("ExpoScripts", typeof(PaintScript));
		Obj("Body", typeof(Renderer)).tag = "Color";
		Obj("Centerline", typeof(Renderer)).tag = "Color";
	}

	/// <summary>
	/// A closed strip of quads around a circle, driven counter-clockwise (normal) or clockwise
	/// (reverse). For an even triangle (a, b, c), a - c points back along the driving direction;
	/// for an odd one, b - c; the triangle two further on lies one quad ahead.
	/// </summary>
	public static GameObject TrackStrip(string name, bool reverse)
	{
		var vertices = new Vector3[Quads * 2];
		for (int i = 0; i < Quads; i++)
		{
			// In reverse the angle steps the other way round the circle, so the same triangle
			// order leads the opposite way. For i = 10 the angle is pi/2 (normal) or -pi/2
			// (reverse), giving an inner vertex of about (0, 0, 55) or (0, 0, -55).
			double angle = (reverse ? -i : i) * 2 * Math.PI / Quads;
			var dir = new Vector3((float)Math.Cos(angle), 0, (float)Math.Sin(angle));
			vertices[2 * i] = dir * (TrackRadius - TrackWidth / 2);
			vertices[2 * i + 1] = dir * (TrackRadius + TrackWidth / 2);
		}
		var triangles = new int[Quads * 6];
		for (int i = 0; i < Quads; i++)
		{
			// Vertex 2i is the inner edge and 2i+1 the outer edge at step i. The modulo wraps quad
			// 39 back to pair 0, closing the ring. Each quad is two triangles: (inner, outer,
			// nextInner) and (nextInner, outer, nextOuter).
			int inner = 2 * i, outer = 2 * i + 1, nextInner = 2 * ((i + 1) % Quads), nextOuter = nextInner + 1;
			new[] { inner, outer, nextInner, nextInner, outer, nextOuter }.CopyTo(triangles, i * 6);
		}
		var mesh = new Mesh { vertices = vertices, triangles = triangles, normals = new Vector3[vertices.Length] };
		for (int i = 0; i < vertices.Length; i++) mesh.normals[i] = Vector3.up;
		// The visible filter and the collider share one mesh, and both strips carry the tag
		// Asfalt.
		var track = Obj(name, typeof(MeshFilter), typeof(MeshCollider));
		track.tag = "Asfalt";
		track.GetComponent<MeshFilter>().mesh = mesh;
		track.GetComponent<MeshCollider>().sharedMesh = mesh;
		return track;
	}

	/// <summary>Where quad q of the normal track starts, on the centre line, and the way it drives.</summary>
	public static Vector3 OnTrack(float quad, out Quaternion facing)
	{
		// A fractional quad is allowed: 2.5 gives 22.5 degrees, which is about (55.4, 0, 23.0) on
		// the centre line.
		double angle = quad * 2 * Math.PI / Quads;
		var at = new Vector3((float)Math.Cos(angle), 0, (float)Math.Sin(angle)) * TrackRadius;
		// The facing is the tangent (-sin, 0, cos), the way the angle grows, which is the normal
		// track's direction. At quad 10 the point is about (0, 0, 60) and the facing is along -x.
		facing = Quaternion.LookRotation(new Vector3(-(float)Math.Sin(angle), 0, (float)Math.Cos(angle)), Vector3.up);
		return at;
	}

	static void Race()
	{
		// Both strips exist in every race, and both go to each car's Pistas; the chosen direction
		// only turns the cars.
		GameObject[] pistas = { TrackStrip("PistaNormal", false), TrackStrip("PistaReverse", true) };
		// The cars face the way the chosen direction drives.
		GameObject pasa = GameObject.Find("PasaVariables");
		// With no PasaVariables object in the scene, the race runs the normal way; a pasaDirection
		// of 1 means reverse.
		bool reverse = pasa != null && pasa.GetComponent<PasaSeleccionCar>().pasaDirection == 1;
		// Both cars stand on normal-track spots, with the rival 3 quads (27 degrees) ahead of the
		// player along the normal direction.
		GameObject player = RaceCar("buggyP", 2.5f, pistas, true, reverse);
		GameObject rival = RaceCar("buggyAI", 5.5f, pistas, false, reverse);
		rival.AddComponent<StartFake>();
		GameObject[] racers = { player, rival };
		// Each car gets a one-slot opRacers array whose slot is left null.
		player.GetComponent<CarAI_V3>().opRacers = new GameObject[1];
		rival.GetComponent<CarAI_V3>().opRacers = new GameObject[1];

		var board = Obj("GameHUD").AddComponent<ControlTiempo>();
		board.racers = racers;
		// targetCar 0 is the player, the first entry of racers.
		board.targetCar = 0;

		Obj("CollSound", typeof(AudioSource));
		Obj("Skidmarks", typeof(Skidmarks));
		Obj("ShadowColor0", typeof(Renderer)).tag = "GetShadowColor";
		Obj("ShadowColor1", typeof(Renderer)).tag = "GetShadowColor";

		Quaternion facing;
		// The start cameras stand 3 above the centre line at quads 1 and 7. Only startN joins the
		// MultiCamara slots, and no camera uses the facing from OnTrack.
		GameObject startN = Obj("StartCameraN", null, OnTrack(1, out facing) + new Vector3(0, 3, 0), typeof(Camera), typeof(MotionBlur));
		GameObject startR = Obj("StartCameraR", null, OnTrack(7, out facing) + new Vector3(0, 3, 0), typeof(Camera), typeof(MotionBlur));
		var cameras = new GameObject[6];
		cameras[0] = startN;
		for (int i = 1; i < 6; i++)
		{
			// Slots 3 to 5 stand beside the track a quarter of a lap apart.
			Vector3 at = i < 3 ? new Vector3(0, 20, 0) : OnTrack(10 * (i - 2), out facing) * 1.2f + new Vector3(0, 4, 0);
			cameras[i] = Obj("Camara" + i, null, at, typeof(Camera), typeof(MotionBlur));
		}
		Obj("Camaras").AddComponent<MultiCamara>().cameras = cameras;
		Obj("LookAtCamera", null, new Vector3(0, 10, 0), typeof(Camera)).AddComponent<SmoothLookAt>().target = player.transform;
		Obj("Distant", typeof(Renderer)).tag = "Distant";
		// The FakeShadow projector sits on the centre line at quad 20, half a lap from quad 0.
		Obj("FakeShadow", null, OnTrack(20, out facing), typeof(Projector)).tag = "FakeShadow";
	}

	/// <summary>
	/// The order matches the wheel indices below: even indices are left (x -0.8), and indices 0 and
	/// 1 are front (z +1.2).
	/// </summary>
	static readonly string[] Corners = { "FL", "FR", "BL", "BR" };

	/// <summary>A car at quad on the normal track with all that CarAI_V3.Start looks up.</summary>
	public static GameObject RaceCar(string name, float quad, GameObject[] pistas, bool player, bool reverse)
	{
		Quaternion facing;
		Vector3 at = OnTrack(quad, out facing) + new Vector3(0, 0.5f, 0);
		var car = Obj(name, null, at, typeof(Rigidbody), typeof(Collider), typeof(Animation));
		// In reverse the car turns 180 degrees about y, so it points the reverse strip's way while
		// standing on the same normal-track spot.
		car.transform.rotation = reverse ? facing * Quaternion.Euler(0, 180, 0) : facing;
		var ai = car.AddComponent<CarAI_V3>();
		ai.queryUserInput = player;
		// The innermost call runs first, building the chain car, BUG, 1_Fixed, chasis, Main, each
		// a child of the one before and all at the car's origin. The suspension parts below hang
		// under Main.
		Transform main = Obj("Main", Obj("chasis", Obj("1_Fixed", Obj("BUG", car.transform, Vector3.zero).transform, Vector3.zero).transform, Vector3.zero).transform, Vector3.zero).transform;
		var graphics = new Transform[4];
		var colliders = new WheelCollider[4];
		var leverRefs = new Transform[4];
		var palierRefs = new Transform[4];
		var paliers = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			string c = Corners[i];
			// For i = 2 (BL) the corner offset is (-0.8, 0, -1.2).
			var side = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0, i < 2 ? 1.2f : -1.2f);
			// Each corner gets a Lever with a DampInf child at the corner, and a DampSup half a
			// unit higher with a Spring child; none of these is stored on the script.
			Obj("DampInf" + c, Obj("Lever" + c, main, side).transform, Vector3.zero);
			Obj("Spring" + c, Obj("DampSup" + c, main, side + new Vector3(0, 0.5f, 0)).transform, Vector3.zero);
			// The wheel graphic and its WheelCollider share one spot 0.2 below the corner.
			graphics[i] = Obj("Wheel" + c, car.transform, side + new Vector3(0, -0.2f, 0), typeof(Renderer)).transform;
			colliders[i] = Obj("Coll" + c, car.transform, side + new Vector3(0, -0.2f, 0), typeof(WheelCollider)).GetComponent<WheelCollider>();
			leverRefs[i] = Obj("LeverRef" + c, car.transform, side * 1.1f).transform;
			palierRefs[i] = Obj("PalierRef" + c, car.transform, side * 1.2f).transform;
			// Only the front corners get a palier under Main, at half the corner offset, so the
			// back slots stay null. The back paliers are made next at fixed offsets and are not
			// assigned to the script.
			paliers[i] = i < 2 ? Obj("palier" + c, main, side * 0.5f).transform : null;
		}
		Obj("palierBL", main, new Vector3(-0.4f, 0, -1.2f));
		Obj("palierBR", main, new Vector3(0.4f, 0, -1.2f));
		ai.wheelFL = graphics[0]; ai.wheelFR = graphics[1]; ai.wheelBL = graphics[2]; ai.wheelBR = graphics[3];
		ai.collFL = colliders[0]; ai.collFR = colliders[1]; ai.collBL = colliders[2]; ai.collBR = colliders[3];
		ai.leverRefFL = leverRefs[0]; ai.leverRefFR = leverRefs[1]; ai.leverRefBL = leverRefs[2]; ai.leverRefBR = leverRefs[3];
		ai.palierRefFL = palierRefs[0]; ai.palierRefFR = palierRefs[1]; ai.palierRefBL = palierRefs[2]; ai.palierRefBR = palierRefs[3];
		ai.palierFL = paliers[0]; ai.palierFR = paliers[1];
		Obj("Sombra", car.transform, Vector3.zero, typeof(Projector));
		ai.modelos = new[] { Obj("Modelo0", car.transform, Vector3.zero), Obj("Modelo1", car.transform, Vector3.zero), Obj("Modelo2", car.transform, Vector3.zero) };
		// Two projector materials are made, one per named shader, in this order.
		ai.materiales = new[] { new Material(Shader.Find("Projector/Light")), new Material(Shader.Find("Projector/Multiply")) };
		ai.engineSound = new[] { new AudioClip(), new AudioClip() };
		ai.audioFx = new[] { Obj("AudioFx", car.transform, Vector3.zero, typeof(AudioSource)) };
		ai.groundDustEffect = Obj("Dust", car.transform, Vector3.zero, typeof(ParticleEmitter)).transform;
		ai.Pistas = pistas;
		return car;
	}
}
