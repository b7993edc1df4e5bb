/*
 * Runs a track-selection screen that shows one 3D track model at a time, slowly spinning, while
 * the rest stay hidden. Start reads the highest unlocked track from PlayerPrefs and takes the
 * starting track and performance setting from the PasaSeleccionCar component on "PasaVariables".
 * Arrow keys in Update and three side buttons in OnGUI change activeTrack. Each change works out
 * availableTrack2, the index to send, which is -1 when the track is locked, and mensaje, the index
 * of the status message. Once the next level has streamed in, continue broadcasts the track and
 * direction, but only when the shown track is unlocked.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class SelectTrack : MonoBehaviour
{
	public GameObject[] tracks;
	public GUISkin Skin;
	public int nextLevel;
	public GameObject pasarela;
	public GUIText trackText;
	public object trackDirection;
	private object availableTrack;
	private object availableTrack2;
	private object trackExpo;
	private object activeTrack;
	private object mensajes;
	private object mensaje;
	private object nivelCargado;
	private object performance;
	private GameObject ActualLight;
	private object selecScript;
	private int tmpS  = 0;
	public GameObject loadedSound;

	public void Start()
	{
		// Entries 0 to 2 are track names indexed by activeTrack. Entry 5 is the "Available"
		// status, and entries 6 and 7 are unlock hints chosen by mensaje.
		mensajes = new UnityScript.Lang.Array(new object[] { "B Ring", "Twister One", "Twister Two", "Press RETURN to Start", "LOADING TRACK", "Available", "Win on Ring to unlock", "Win on Twister One to unlock" });
		// Every track model starts hidden, so only the selected one is shown below.
		foreach (GameObject track in tracks)
		{
			track.SetActiveRecursively(false);
		}
		pasarela = GameObject.Find("PasaVariables");
		// Highest unlocked track index: a track is playable when this value is at least its index.
		availableTrack = PlayerPrefs.GetInt("PlayerTrack");
		selecScript = pasarela.GetComponent("PasaSeleccionCar");
		performance = RuntimeServices.GetProperty(selecScript, "performance");
		// The starting index comes from the shared component and is used directly into tracks, so
		// it must lie inside the array.
		activeTrack = RuntimeServices.GetProperty(selecScript, "pasaTrack");
		tracks[RuntimeServices.UnboxInt32(activeTrack)].SetActiveRecursively(true);
		trackExpo = tracks[RuntimeServices.UnboxInt32(activeTrack)];
		trackDirection = 0;
		// The starting track counts as available without being checked against availableTrack.
		availableTrack2 = activeTrack;
		mensaje = 5;
		ActualLight = GameObject.Find("Luz Solar");
		// Lighting is set here only once, unlike the mode screen, which re-applies it every frame.
		if (RuntimeServices.EqualityOperator(performance, 0))
		{
			ActualLight.light.renderMode = LightRenderMode.ForceVertex;
		}
		else if (RuntimeServices.EqualityOperator(performance, 1))
		{
			ActualLight.light.renderMode = LightRenderMode.ForcePixel;
		}
	}

	public void Update()
	{
		// The arrow keys stop at the ends of the tracks array. Like the side buttons, they select
		// the displayed track, or clear the selection and show the unlock message of a locked one.
		if (Input.GetKeyDown("right") && RuntimeServices.UnboxInt32(activeTrack) < tracks.Length - 1)
		{
			tracks[RuntimeServices.UnboxInt32(activeTrack)].SetActiveRecursively(false);
			activeTrack = RuntimeServices.UnboxInt32(activeTrack) + 1;
			tracks[RuntimeServices.UnboxInt32(activeTrack)].SetActiveRecursively(true);
			trackExpo = tracks[RuntimeServices.UnboxInt32(activeTrack)];
			// With availableTrack 1, moving right to track 2 fails 1 >= 2, so availableTrack2
			// becomes -1 and mensaje becomes 2 + 5 = 7, the Twister One unlock hint.
			availableTrack2 = RuntimeServices.UnboxInt32(availableTrack) >= RuntimeServices.UnboxInt32(activeTrack) ? activeTrack : -1;
			mensaje = RuntimeServices.EqualityOperator(availableTrack2, -1) ? RuntimeServices.UnboxInt32(activeTrack) + 5 : 5;
		}
		if (Input.GetKeyDown("left") && RuntimeServices.UnboxInt32(activeTrack) > 0)
		{
			tracks[RuntimeServices.UnboxInt32(activeTrack)].SetActiveRecursively(false);
			activeTrack = RuntimeServices.UnboxInt32(activeTrack) - 1;
			tracks[RuntimeServices.UnboxInt32(activeTrack)].SetActiveRecursively(true);
			trackExpo = tracks[RuntimeServices.UnboxInt32(activeTrack)];
			availableTrack2 = RuntimeServices.UnboxInt32(availableTrack) >= RuntimeServices.UnboxInt32(activeTrack) ? activeTrack : -1;
			// For track 1 with availableTrack 0, this gives mensaje 6; an available track shows
			// message 5.
			mensaje = RuntimeServices.EqualityOperator(availableTrack2, -1) ? RuntimeServices.UnboxInt32(activeTrack) + 5 : 5;
		}
		((GameObject)trackExpo).transform.Rotate(Vector3.up * Time.deltaTime * 3);
	}

	public void OnGUI()
	{
		GUI.skin = Skin;
		// The GUIText shows the name of the current track, indexed straight by activeTrack.
		trackText.text = (string)RuntimeServices.Coerce(((UnityScript.Lang.Array)mensajes)[RuntimeServices.UnboxInt32(activeTrack)], typeof(string));
		GUI.Box(new Rect(Screen.width - 115, 90, 110, 280), string.Empty);
		GUI.Label(new Rect(Screen.width - 120, 90, 100, 32), "Select Track", "SimpleText");
		GUI.Box(new Rect(Screen.width / 2 - 200, 50, 400, 30), (string)RuntimeServices.Coerce(((UnityScript.Lang.Array)mensajes)[RuntimeServices.UnboxInt32(mensaje)], typeof(string)));
		GUI.Box(new Rect(Screen.width / 2 - 220, Screen.height - 100, 300, 45), string.Empty);
		if (GUI.Button(new Rect(125, Screen.height - 130, 90, 30), "normal", "button2"))
		{
			trackDirection = 0;
		}
		if (GUI.Button(new Rect(280, Screen.height - 130, 100, 30), "reverse", "button2"))
		{
			trackDirection = 1;
		}
		// A label drawn over the chosen direction button marks it as active.
		if (RuntimeServices.EqualityOperator(trackDirection, 0))
		{
			GUI.Label(new Rect(125, Screen.height - 130, 90, 30), "normal", "label5");
		}
		else if (RuntimeServices.EqualityOperator(trackDirection, 1))
		{
			GUI.Label(new Rect(280, Screen.height - 130, 100, 30), "reverse", "label5");
		}
		if (GUI.Button(new Rect(50, Screen.height - 50, 50, 50), "back", "button2"))
		{
			// Back loads scene index 1 without sending anything to the shared object.
			Application.LoadLevel(1);
		}
		if (Application.CanStreamedLevelBeLoaded(nextLevel))
		{
			if (tmpS == 0)
			{
				if (!loadedSound.audio.isPlaying)
				{
					loadedSound.audio.Play();
				}
				tmpS = 1;
			}
			// The button is drawn before the lock test, so it always appears, but clicking does
			// nothing while availableTrack2 is -1.
			if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height - 50, 400, 50), "continue") && RuntimeServices.UnboxInt32(availableTrack2) > -1)
			{
				// The shared object receives the track index and direction before the next level
				// loads.
				pasarela.BroadcastMessage("SetSelectTrack", availableTrack2);
				pasarela.BroadcastMessage("SetSelectDirection", trackDirection);
				Application.LoadLevel(nextLevel);
			}
		}
		else
		{
			GUI.Label(new Rect(Screen.width / 2 - 200, Screen.height - 70, 400, 50), "loading", "Loading");
			float progress = Mathf.Round(Application.GetStreamProgressForLevel(nextLevel) * 100);
			string progressText = progress.ToString();
			GUI.Box(new Rect(Screen.width / 2 - 30, Screen.height - 30, 60, 25), progressText, "label3");
		}
		string recordText;
		if (RuntimeServices.EqualityOperator(activeTrack, 0))
		{
			GUI.Label(new Rect(Screen.width / 2 - 220, Screen.height - 95, 300, 40), "Fast and easy, the best for beginners\nFirst position get X2 Bonus", "SimpleText3");
			// A saved lap of 1000 or more, or a missing key (read as 0 by PlayerPrefs.GetFloat),
			// decides whether the record line is drawn.
			if (PlayerPrefs.GetFloat("lapRecord0") < 1000f)
			{
				recordText = PlayerPrefs.GetString("playerName") + "'s Fastest Lap " + FormatTime(PlayerPrefs.GetFloat("lapRecord0"));
				GUI.Label(new Rect(Screen.width / 2 - 150, 80, 300, 40), recordText, "SimpleText3");
			}
		}
		else if (RuntimeServices.EqualityOperator(activeTrack, 1))
		{
			GUI.Label(new Rect(Screen.width / 2 - 220, Screen.height - 95, 300, 40), "Tricky and bumpy for intermediate drivers\nFirst position get X4 Bonus", "SimpleText3");
			if (PlayerPrefs.GetFloat("lapRecord1") < 1000f)
			{
				recordText = PlayerPrefs.GetString("playerName") + "'s Fastest Lap " + FormatTime(PlayerPrefs.GetFloat("lapRecord1"));
				GUI.Label(new Rect(Screen.width / 2 - 150, 80, 300, 40), recordText, "SimpleText3");
			}
		}
		else if (RuntimeServices.EqualityOperator(activeTrack, 2))
		{
			GUI.Label(new Rect(Screen.width / 2 - 220, Screen.height - 95, 300, 40), "You must be a pro to win here\nFirst position get X6 Bonus", "SimpleText3");
			if (PlayerPrefs.GetFloat("lapRecord2") < 1000f)
			{
				recordText = PlayerPrefs.GetString("playerName") + "'s Fastest Lap " + FormatTime(PlayerPrefs.GetFloat("lapRecord2"));
				GUI.Label(new Rect(Screen.width / 2 - 150, 80, 300, 40), recordText, "SimpleText3");
			}
		}
		// Track 0 needs no unlock check, so it is always selectable and always shows "Available".
		if (GUI.Button(new Rect(Screen.width - 110, 135, 100, 50), string.Empty, "PistaBot1"))
		{
			tracks[RuntimeServices.UnboxInt32(activeTrack)].SetActiveRecursively(false);
			activeTrack = 0;
			tracks[RuntimeServices.UnboxInt32(activeTrack)].SetActiveRecursively(true);
			trackExpo = tracks[RuntimeServices.UnboxInt32(activeTrack)];
			availableTrack2 = activeTrack;
			mensaje = 5;
			// Each side button also plays this object's own AudioSource, which the arrow keys do
			// not.
			gameObject.audio.Play();
		}
		if (GUI.Button(new Rect(Screen.width - 110, 215, 100, 50), string.Empty, "PistaBot1"))
		{
			tracks[RuntimeServices.UnboxInt32(activeTrack)].SetActiveRecursively(false);
			activeTrack = 1;
			tracks[RuntimeServices.UnboxInt32(activeTrack)].SetActiveRecursively(true);
			trackExpo = tracks[RuntimeServices.UnboxInt32(activeTrack)];
			// Track 1 needs availableTrack above 0. This is the same rule as availableTrack >= 1
			// in the arrow-key path.
			if (RuntimeServices.UnboxInt32(availableTrack) > 0)
			{
				availableTrack2 = activeTrack;
				mensaje = 5;
			}
			else
			{
				availableTrack2 = -1;
				mensaje = 6;
			}
			gameObject.audio.Play();
		}
		if (GUI.Button(new Rect(Screen.width - 110, 300, 100, 50), string.Empty, "PistaBot1"))
		{
			tracks[RuntimeServices.UnboxInt32(activeTrack)].SetActiveRecursively(false);
			activeTrack = 2;
			tracks[RuntimeServices.UnboxInt32(activeTrack)].SetActiveRecursively(true);
			trackExpo = tracks[RuntimeServices.UnboxInt32(activeTrack)];
			// Track 2 needs availableTrack above 1, and shows the Twister One hint (7) when it is
			// locked.
			if (RuntimeServices.UnboxInt32(availableTrack) > 1)
			{
				availableTrack2 = activeTrack;
				mensaje = 5;
			}
			else
			{
				availableTrack2 = -1;
				mensaje = 7;
			}
			gameObject.audio.Play();
		}
		// A track-specific skin box is drawn over the active side button to highlight it.
		if (RuntimeServices.EqualityOperator(activeTrack, 0))
		{
			GUI.Box(new Rect(Screen.width - 107, 120, 96, 72), string.Empty, "Track1");
		}
		else if (RuntimeServices.EqualityOperator(activeTrack, 1))
		{
			GUI.Box(new Rect(Screen.width - 107, 200, 96, 72), string.Empty, "Track2");
		}
		else if (RuntimeServices.EqualityOperator(activeTrack, 2))
		{
			GUI.Box(new Rect(Screen.width - 107, 283, 96, 72), string.Empty, "Track3");
		}
	}

	/// <summary>
	/// Whole seconds are split into minutes and seconds, and the tenths digit comes from time * 10
	/// modulo 10. For 75.38, that gives 1 minute, 15 seconds and 753 % 10 = 3, which is "1:15:3".
	/// Seconds are not zero-padded, so 65.0 gives "1:5:0".
	/// </summary>
	public string FormatTime(object time)
	{
		int intTime = (int)RuntimeServices.UnboxSingle(time);
		int minutes = intTime / 60;
		int seconds = intTime % 60;
		int fraction = (int)RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", time, 10));
		fraction %= 10;
		string timeText = minutes.ToString() + ":";
		timeText += seconds.ToString();
		timeText += ":" + fraction.ToString();
		return timeText;
	}
}
