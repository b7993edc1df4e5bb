/*
 * Runs the start menu. Four seconds after start the logo fades out, while the next level's
 * streaming percentage is shown. Once the level is streamed, a sound plays once. After the fade
 * ends, a start button appears if the graphics test passed; otherwise a testing label is shown. A
 * Full Screen button stays until it is pressed.
 */
using UnityEngine;

public class MenuInicio : MonoBehaviour {
	
	public GUISkin Skin;
	public int nextLevel;
	private int tmp = 0;
	/// <summary>
	/// Set to 1 after the first frame the level is ready, so the loaded sound is started only once.
	/// </summary>
	private int tmpS = 0;
	public GameObject loadedSound; 
	public GameObject TestObject; 
	private GraphicTest testScript; 
	private object testPassed; 
	public GUITexture logo;
	private float startTime;
	
	void Start (){
	
	testScript = (GraphicTest)TestObject.GetComponent ("GraphicTest");
	float alpha = 1;
	Color color = logo.guiTexture.color;
	color.a = alpha;
	logo.guiTexture.color = color;
	// The logo stays fully opaque until this time, four seconds after Start.
	startTime = Time.time + 4f;
		
	}
	
	void  OnGUI (){
		GUI.skin = Skin;
	float pr;
	string progr = null;
if (Time.time > startTime) {


if (logo.guiTexture.color.a > 0 && Event.current.type == EventType.Repaint){
	// OnGUI runs once per GUI event; only the repaint takes the frame's time off.
	float alpha = logo.guiTexture.color.a - Time.deltaTime;
	Color color = logo.guiTexture.color;
	color.a = alpha;
	logo.guiTexture.color = color ;
	
}
}
	if(Application.CanStreamedLevelBeLoaded (nextLevel)){
	
	if(tmpS == 0){ 
	if(!loadedSound.audio.isPlaying){
	loadedSound.audio.Play ();}
	
	
	tmpS = 1; 
	}
	
		if (logo.guiTexture.color.a <= 0) {
	if( testScript.passTest )
		{ 	if(GUI.Button (new Rect (Screen.width / 2 - 200, Screen.height - 50, 400, 50), "start")){ 
		Application.LoadLevel (nextLevel);}}
		else{
	GUI.Label(new Rect (Screen.width / 2 - 200, Screen.height - 50, 400, 50), "Testing Performance", "loading");
	}
	}
	}else{
	GUI.Label(new Rect (Screen.width / 2 - 200, Screen.height - 70, 400, 50), "loading", "Loading");
	// The fraction is turned into a whole percentage: 0.374 becomes 37.4, then 37.
	pr = Application.GetStreamProgressForLevel (nextLevel) * 100;
	pr = Mathf.Round (pr);
	progr = pr.ToString();
	
	GUI.Box(new Rect (Screen.width / 2 - 30, Screen.height - 30, 60, 25), progr, "label3");
	
	}
	
	// tmp becomes 1 once Full Screen is pressed, hiding this box and button for the rest of the
	// menu.
	if (tmp == 0){
	GUI.Box (new Rect (Screen.width / 2 - 100, Screen.height - 115, 170, 30), progr);
	if(GUI.Button (new Rect (Screen.width / 2 - 100, Screen.height - 108, 170, 20), "Full Screen", "label3")){ 
	   	Screen.fullScreen = true;
	   	tmp = 1;
		}
	}
	
}
}
