/*
 * Drives a mode-selection screen where the player enters a name and chooses between a demo race
 * and an instant race. Start reads saved car, points and name from PlayerPrefs and finds the
 * shared "PasaVariables" object, whose PasaSeleccionCar component supplies a performance setting.
 * Update applies that setting to the sun light each frame. OnGUI draws the name field and mode
 * buttons, and stays in a loading state until the streamed level is ready. Continue then
 * broadcasts the mode to the shared object, saves the name, and loads a scene picked by the mode.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class SelectMode : MonoBehaviour
{
	public object modes;
	public GUISkin Skin;
	private object activeMode;
	private object mensajes;
	public int nextLevel;
	public GameObject pasarela;
	public GUIText ModeText;
	public object prefs;
	public object playerName;
	public object points;
	public object availableCar;
	private bool noname  = false;
	public GameObject loadedSound;
	private int tmpS  = 0;
	private object performance;
	private GameObject ActualLight;
	private object selecScript;
	private object Test;
	private bool passTest  = false;

	public void Start()
	{
		pasarela = GameObject.Find("PasaVariables");
		mensajes = new UnityScript.Lang.Array(new object[] { "Easy", "Medium", "Pro", "Press RETURN to Start" });
		// Instant Race (1) is preselected; the demo button switches to 0.
		activeMode = 1;
		availableCar = PlayerPrefs.GetInt("PlayerCar");
		points = PlayerPrefs.GetInt("PlayerPoints");
		playerName = PlayerPrefs.GetString("playerName");
		// Points become a string here so OnGUI can show them through the string coercion in
		// GUI.Box.
		points = points.ToString();
		selecScript = pasarela.GetComponent("PasaSeleccionCar");
		Test = GameObject.Find("Test");
	}

	public void Update()
	{
		// Re-read every frame, so a change on the shared component takes effect at once. Only 0
		// (vertex lighting) and 1 (pixel lighting) change the light; any other value leaves it as
		// it is.
		performance = RuntimeServices.GetProperty(selecScript, "performance");
		ActualLight = GameObject.Find("Luz Solar");
		if (RuntimeServices.EqualityOperator(performance, 0))
		{
			ActualLight.light.renderMode = LightRenderMode.ForceVertex;
		}
		else if (RuntimeServices.EqualityOperator(performance, 1))
		{
			ActualLight.light.renderMode = LightRenderMode.ForcePixel;
		}
	}

	public void OnGUI()
	{
		GUI.skin = Skin;
		GUI.Label(new Rect(Screen.width / 2 - 160, 100, 150, 60), "Player Name");
		// The text field limits the name to 10 characters.
		playerName = GUI.TextField(new Rect(Screen.width / 2 + 10, 110, 150, 30), (string)RuntimeServices.Coerce(playerName, typeof(string)), 10);
		GUI.Label(new Rect(Screen.width / 2 - 160, 140, 150, 60), "Points");
		GUI.Box(new Rect(Screen.width / 2 + 10, 150, 150, 30), (string)RuntimeServices.Coerce(points, typeof(string)));
		GUI.Label(new Rect(Screen.width / 2 - 75, Screen.height / 2 - 15, 150, 60), "Select Mode", "label2");
		if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height / 2 + 40, 400, 30), "demo race", "label4"))
		{
			activeMode = 0;
			// Demo mode also pushes fixed selections to the shared object: car 2, track 1 and
			// direction 0.
			pasarela.BroadcastMessage("SetSelectCar", 2);
			pasarela.BroadcastMessage("SetSelectTrack", 1);
			pasarela.BroadcastMessage("SetSelectDirection", 0);
		}
		if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height / 2 + 70, 400, 30), "Instant Race", "label4"))
		{
			activeMode = 1;
		}
		// The label drawn over the active button marks it; any mode other than 1 highlights the
		// demo entry.
		if (RuntimeServices.EqualityOperator(activeMode, 1))
		{
			GUI.Label(new Rect(Screen.width / 2 - 200, Screen.height / 2 + 70, 400, 30), "[ Instant Race ]", "label3");
		}
		else
		{
			GUI.Label(new Rect(Screen.width / 2 - 200, Screen.height / 2 + 40, 400, 30), "[ demo race ]", "label3");
		}
		passTest = RuntimeServices.UnboxBoolean(RuntimeServices.GetProperty(RuntimeServices.Invoke(Test, "GetComponent", new object[] { "GraphicTest" }), "passTest"));
		if (Application.CanStreamedLevelBeLoaded(nextLevel))
		{
			// Continue stays hidden until Update has read a non-null performance value.
			if (!RuntimeServices.EqualityOperator(performance, null))
			{
				// tmpS latches after the first ready frame, so the sound is started at most once.
				if (tmpS == 0)
				{
					if (!loadedSound.audio.isPlaying)
					{
						loadedSound.audio.Play();
					}
					tmpS = 1;
				}
				if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height - 50, 400, 50), "continue"))
				{
					// The mode is broadcast before the name check, so it is sent even when the
					// name is empty.
					pasarela.BroadcastMessage("SetSelectMode", activeMode);
					if (RuntimeServices.EqualityOperator(playerName, string.Empty))
					{
						// Nothing in this class clears the flag, so the notice stays on screen
						// once it is set.
						noname = true;
					}
					else
					{
						// The saved name is replaced only when it is not empty.
						PlayerPrefs.DeleteKey("playerName");
						PlayerPrefs.SetString("playerName", (string)RuntimeServices.Coerce(playerName, typeof(string)));
						if (RuntimeServices.EqualityOperator(activeMode, 1))
						{
							Application.LoadLevel(nextLevel);
						}
						else if (RuntimeServices.EqualityOperator(activeMode, 0))
						{
							// The demo race loads scene index 7 rather than nextLevel.
							Application.LoadLevel(7);
						}
					}
				}
			}
		}
		else
		{
			GUI.Label(new Rect(Screen.width / 2 - 200, Screen.height - 70, 400, 50), "loading", "loading");
			// The stream fraction becomes a rounded percentage; 0.456 gives 45.6, which rounds to
			// 46.
			float progress = Mathf.Round(Application.GetStreamProgressForLevel(nextLevel) * 100);
			string progressText = progress.ToString();
			GUI.Box(new Rect(Screen.width / 2 - 30, Screen.height - 30, 60, 25), progressText, "label3");
		}
		if (noname)
		{
			GUI.Box(new Rect(Screen.width / 2 - 150, Screen.height - 100, 300, 30), "Player name needed");
		}
	}
}
