/*
 * Lets the player recolour two tagged car parts with RGB sliders or a random button, and stores
 * each car's body and centerline colours in PlayerPrefs under keys ending in the car index 0, 1 or
 * 2. Start and Update read the selected car index from a PasaSeleccionCar component and paint that
 * car's stored colours onto Parts[0] and Parts[1]. OnGUI writes slider values onto the selected
 * part and copies both materials into bodyColor0 and centerlineColor0. The next Update compares
 * those snapshots with the stored values and writes back any difference. The COLORIZE button
 * randomizes and stores both colours, then sets a flag that makes Update reload them and clear the
 * part selection.
 */
using UnityEngine;

[System.Serializable]
public class PaintScript : MonoBehaviour {
	/// <summary>
	/// Objects tagged "Color", fetched again each Update. Index 0 shows bodyColor and index 1 shows
	/// centerlineColor, so at least two must exist or the indexing throws.
	/// </summary>
	public GameObject[] Parts;
	public GUISkin Skin;
	
	/// <summary>
	/// Index into Parts chosen in OnGUI, or -1 for no selection. Update resets it to -1 when the
	/// car changes or after colorize.
	/// </summary>
	private int activePart;
	private float paintColorRed;
	private float paintColorGreen;
	private float paintColorBlue;
	public Color bodyColor;
	public Color centerlineColor;
	/// <summary>
	/// Snapshots of the Parts[0] and Parts[1] material colours, refreshed after every slider edit
	/// or randomization. Update persists them to PlayerPrefs when they differ from the stored
	/// values.
	/// </summary>
	private Color bodyColor0;
	private Color centerlineColor0;
	
	// VARIABLES PASA 
	private int activeCar;
	private PasaSeleccionCar selecScript;
	private int tempCar;
	/// <summary>
	/// Set by the COLORIZE button so the next Update reloads the just-randomized colours from
	/// PlayerPrefs and clears the selection.
	/// </summary>
	private bool colorize;
	
	public void Start () {
		activePart = -1;
			// VARIABLES PASA
		var pasaScript = GameObject.Find("PasaVariables");
		// The scene must contain an object named "PasaVariables" carrying PasaSeleccionCar;
		// otherwise GameObject.Find returns null and this call throws.
		selecScript = (PasaSeleccionCar)pasaScript.GetComponent("PasaSeleccionCar");
		activeCar = selecScript.pasaCar;
		
		Parts = GameObject.FindGameObjectsWithTag("Color");
		
		// Missing PlayerPrefs keys read as 0, so a car with nothing stored starts black. An index
		// outside 0 to 2 keeps the inspector values of bodyColor and centerlineColor.
		if (activeCar == 0)
		{
			bodyColor = new Color(PlayerPrefs.GetFloat("bodyColorR0"),PlayerPrefs.GetFloat("bodyColorG0"),PlayerPrefs.GetFloat("bodyColorB0"));
			centerlineColor = new Color(PlayerPrefs.GetFloat("centerColorR0"),PlayerPrefs.GetFloat("centerColorG0"),PlayerPrefs.GetFloat("centerColorB0"));
		}
		else if(activeCar == 1)
		{
			bodyColor = new Color(PlayerPrefs.GetFloat("bodyColorR1"),PlayerPrefs.GetFloat("bodyColorG1"),PlayerPrefs.GetFloat("bodyColorB1"));
			centerlineColor = new Color(PlayerPrefs.GetFloat("centerColorR1"),PlayerPrefs.GetFloat("centerColorG1"),PlayerPrefs.GetFloat("centerColorB1"));
		}
		else if(activeCar == 2)
		{
			bodyColor = new Color(PlayerPrefs.GetFloat("bodyColorR2"),PlayerPrefs.GetFloat("bodyColorG2"),PlayerPrefs.GetFloat("bodyColorB2"));
			centerlineColor = new Color(PlayerPrefs.GetFloat("centerColorR2"),PlayerPrefs.GetFloat("centerColorG2"),PlayerPrefs.GetFloat("centerColorB2"));
		}
		
		Parts[0].renderer.material.color = bodyColor;
		Parts[1].renderer.material.color = centerlineColor;
		// Seeds the snapshots from the loaded colours, so the first Update with a part selected
		// finds no difference and writes nothing.
		bodyColor0 = Parts[0].renderer.material.color;
		centerlineColor0 = Parts[1].renderer.material.color;
		
	}
	
	public void Update () {
		// CODIGO PASA 
		tempCar = activeCar;
		// pasaCar is polled every frame, and comparing it with the previous value detects a car
		// switch made elsewhere.
		activeCar = selecScript.pasaCar;
		
		// Clearing activePart here keeps the persistence block below from comparing the new car's
		// stored colours against the old car's snapshots and overwriting them. A car index of -1
		// shows both parts black.
		if (tempCar != activeCar || colorize == true)
		{
					if (activeCar == 0)
					{
						bodyColor = new Color(PlayerPrefs.GetFloat("bodyColorR0"),PlayerPrefs.GetFloat("bodyColorG0"),PlayerPrefs.GetFloat("bodyColorB0"));
						centerlineColor = new Color(PlayerPrefs.GetFloat("centerColorR0"),PlayerPrefs.GetFloat("centerColorG0"),PlayerPrefs.GetFloat("centerColorB0"));
					}
					else if(activeCar == 1)
					{
						bodyColor = new Color(PlayerPrefs.GetFloat("bodyColorR1"),PlayerPrefs.GetFloat("bodyColorG1"),PlayerPrefs.GetFloat("bodyColorB1"));
						centerlineColor = new Color(PlayerPrefs.GetFloat("centerColorR1"),PlayerPrefs.GetFloat("centerColorG1"),PlayerPrefs.GetFloat("centerColorB1"));
					}
					else if(activeCar == 2)
					{
						bodyColor = new Color(PlayerPrefs.GetFloat("bodyColorR2"),PlayerPrefs.GetFloat("bodyColorG2"),PlayerPrefs.GetFloat("bodyColorB2"));
						centerlineColor = new Color(PlayerPrefs.GetFloat("centerColorR2"),PlayerPrefs.GetFloat("centerColorG2"),PlayerPrefs.GetFloat("centerColorB2"));
					}
						
					else if(activeCar == -1)
					{
						bodyColor = new Color(0,0,0);
						centerlineColor = new Color(0,0,0);
					}
			colorize = false;
			activePart = -1;
		}
		
		
		// CODIGO PASA
		tempCar = activeCar;
		
		// For a selected part, reloads the car's stored colours and, where they differ from the
		// snapshots, overwrites the three keys and repaints. The comparison colour is built from
		// r, g and b only, giving alpha 1 like the loaded colour, so alpha never triggers a write.
		// Example: moving Parts[0] red from 0.2 to 0.7 makes the snapshot differ from the stored
		// 0.2, so bodyColorR0 becomes 0.7.
		if (activeCar == 0 && activePart != -1)
		{
			bodyColor = new Color(PlayerPrefs.GetFloat("bodyColorR0"),PlayerPrefs.GetFloat("bodyColorG0"),PlayerPrefs.GetFloat("bodyColorB0"));
			centerlineColor = new Color(PlayerPrefs.GetFloat("centerColorR0"),PlayerPrefs.GetFloat("centerColorG0"),PlayerPrefs.GetFloat("centerColorB0"));
			if (bodyColor != new Color(bodyColor0.r,bodyColor0.g,bodyColor0.b))
			{
				PlayerPrefs.DeleteKey("bodyColorR0");
				PlayerPrefs.SetFloat("bodyColorR0", bodyColor0.r);
				PlayerPrefs.DeleteKey("bodyColorG0");
				PlayerPrefs.SetFloat("bodyColorG0", bodyColor0.g);
				PlayerPrefs.DeleteKey("bodyColorB0");
				PlayerPrefs.SetFloat("bodyColorB0", bodyColor0.b);
				bodyColor = new Color(bodyColor0.r,bodyColor0.g,bodyColor0.b);
				Parts[0].renderer.material.color = bodyColor;	
			}
			if (centerlineColor != new Color(centerlineColor0.r,centerlineColor0.g,centerlineColor0.b))
			{
				PlayerPrefs.DeleteKey("centerColorR0");
				PlayerPrefs.SetFloat("centerColorR0", centerlineColor0.r);
				PlayerPrefs.DeleteKey("centerColorG0");
				PlayerPrefs.SetFloat("centerColorG0", centerlineColor0.g);
				PlayerPrefs.DeleteKey("centerColorB0");
				PlayerPrefs.SetFloat("centerColorB0", centerlineColor0.b);
				centerlineColor = new Color(centerlineColor0.r,centerlineColor0.g,centerlineColor0.b);
				Parts[1].renderer.material.color = centerlineColor;	
			}
			
		}
		else if(activeCar == 1 && activePart != -1)
		{
			bodyColor = new Color(PlayerPrefs.GetFloat("bodyColorR1"),PlayerPrefs.GetFloat("bodyColorG1"),PlayerPrefs.GetFloat("bodyColorB1"));
			centerlineColor = new Color(PlayerPrefs.GetFloat("centerColorR1"),PlayerPrefs.GetFloat("centerColorG1"),PlayerPrefs.GetFloat("centerColorB1"));
			if (bodyColor != new Color(bodyColor0.r,bodyColor0.g,bodyColor0.b))
			{
				PlayerPrefs.DeleteKey("bodyColorR1");
				PlayerPrefs.SetFloat("bodyColorR1", bodyColor0.r);
				PlayerPrefs.DeleteKey("bodyColorG1");
				PlayerPrefs.SetFloat("bodyColorG1", bodyColor0.g);
				PlayerPrefs.DeleteKey("bodyColorB1");
				PlayerPrefs.SetFloat("bodyColorB1", bodyColor0.b);
				bodyColor = new Color(bodyColor0.r,bodyColor0.g,bodyColor0.b);
				Parts[0].renderer.material.color = bodyColor;	
			}
			if (centerlineColor != new Color(centerlineColor0.r,centerlineColor0.g,centerlineColor0.b))
			{
				PlayerPrefs.DeleteKey("centerColorR1");
				PlayerPrefs.SetFloat("centerColorR1", centerlineColor0.r);
				PlayerPrefs.DeleteKey("centerColorG1");
				PlayerPrefs.SetFloat("centerColorG1", centerlineColor0.g);
				PlayerPrefs.DeleteKey("centerColorB1");
				PlayerPrefs.SetFloat("centerColorB1", centerlineColor0.b);
				centerlineColor = new Color(centerlineColor0.r,centerlineColor0.g,centerlineColor0.b);
				Parts[1].renderer.material.color = centerlineColor;	
			}
		}
		else if(activeCar == 2 && activePart != -1)
		{
			bodyColor = new Color(PlayerPrefs.GetFloat("bodyColorR2"),PlayerPrefs.GetFloat("bodyColorG2"),PlayerPrefs.GetFloat("bodyColorB2"));
			centerlineColor = new Color(PlayerPrefs.GetFloat("centerColorR2"),PlayerPrefs.GetFloat("centerColorG2"),PlayerPrefs.GetFloat("centerColorB2"));
			if (bodyColor != new Color(bodyColor0.r,bodyColor0.g,bodyColor0.b))
			{
				PlayerPrefs.DeleteKey("bodyColorR2");
				PlayerPrefs.SetFloat("bodyColorR2", bodyColor0.r);
				PlayerPrefs.DeleteKey("bodyColorG2");
				PlayerPrefs.SetFloat("bodyColorG2", bodyColor0.g);
				PlayerPrefs.DeleteKey("bodyColorB2");
				PlayerPrefs.SetFloat("bodyColorB2", bodyColor0.b);
				bodyColor = new Color(bodyColor0.r,bodyColor0.g,bodyColor0.b);
				Parts[0].renderer.material.color = bodyColor;	
			}
			if (centerlineColor != new Color(centerlineColor0.r,centerlineColor0.g,centerlineColor0.b))
			{
				PlayerPrefs.DeleteKey("centerColorR2");
				PlayerPrefs.SetFloat("centerColorR2", centerlineColor0.r);
				PlayerPrefs.DeleteKey("centerColorG2");
				PlayerPrefs.SetFloat("centerColorG2", centerlineColor0.g);
				PlayerPrefs.DeleteKey("centerColorB2");
				PlayerPrefs.SetFloat("centerColorB2", centerlineColor0.b);
				centerlineColor = new Color(centerlineColor0.r,centerlineColor0.g,centerlineColor0.b);
				Parts[1].renderer.material.color = centerlineColor;	
			}
		}
		// Fetches the tagged objects again and repaints both every frame, so a colour set on them
		// elsewhere is replaced by the current bodyColor and centerlineColor.
		Parts = GameObject.FindGameObjectsWithTag("Color");
		Parts[0].renderer.material.color = bodyColor;
		Parts[1].renderer.material.color = centerlineColor;
		}
	
	public void OnGUI () {
		GUI.skin = Skin;
		
		
		//VENTANA INFERIOR
		GUI.Box(new Rect(Screen.width/2-103, Screen.height-100, 220, 55), string.Empty);
		
		//VENTANA IZQUIERDA
		GUI.Box(new Rect(5,155,110,80), string.Empty);
		
		GUI.Box(new Rect(5,290,110,70), string.Empty);
		
		GUI.Label(new Rect(5,155,100,32),"Select Part","SimpleText");
		// activePart is used directly as a Parts index: CENTERLINE selects Parts[0] and BODY
		// selects Parts[1].
		if (GUI.Button(new Rect(0,175,100,32),"CENTERLINE","SimpleText")){
			activePart=0;
		}
		else if (GUI.Button(new Rect(0,200,100,32),"BODY","SimpleText")){
			activePart=1;
		}
		// LINE..
		if (activePart == 0){
			GUI.Label(new Rect(0,175,100,32),"CENTERLINE","SimpleText2");
		}
		// BODY..
		else if (activePart == 1){
			GUI.Label(new Rect(0,200,100,32),"BODY","SimpleText2");
		}
		
		//BUTTON COLORIZE
		if (GUI.Button(new Rect(0,300,100,25),"COLORIZE","SimpleText")){
			colorize = true;
			randomColors();
		}

		// With no selection, activePart -1 maps to the last element. With two parts, 2 + (-1) = 1,
		// so the sliders show Parts[1]'s colour.
		int shownPart = activePart < 0 ? Parts.Length + activePart : activePart;
		// The sliders start from the material on each call, so they always reflect the current
		// colour instead of keeping their own state.
		paintColorRed = Parts[shownPart].renderer.material.color.r;
		paintColorGreen = Parts[shownPart].renderer.material.color.g;
		paintColorBlue = Parts[shownPart].renderer.material.color.b;	
		
		//BARRA DE RED
		paintColorRed = GUI.HorizontalSlider (new Rect (Screen.width/2-24, Screen.height-95,128 , 15), paintColorRed, 0.0f, 1.0f);
		// Shows the 0 to 1 channel scaled to 0 to 10 and rounded, so 0.46 is shown as 5.
		GUI.Label(new Rect(Screen.width/2-65, Screen.height-110,30,50),"Red: "+Mathf.Round(paintColorRed*10),"SimpleText");
		
		//BARRA DE GREEN
		paintColorGreen = GUI.HorizontalSlider (new Rect (Screen.width/2-24, Screen.height-80,128 , 15), paintColorGreen, 0.0f, 1.0f);
		GUI.Label(new Rect(Screen.width/2-65, Screen.height-95,30,50),"Green: "+Mathf.Round(paintColorGreen*10),"SimpleText");
		
		//BARRA DE BLUE
		paintColorBlue = GUI.HorizontalSlider (new Rect (Screen.width/2-24, Screen.height-65,128 , 15), paintColorBlue, 0.0f, 1.0f);
		GUI.Label(new Rect(Screen.width/2-65, Screen.height-80,30,50),"Blue: "+Mathf.Round(paintColorBlue*10),"SimpleText");
		
		// Slider changes apply only when a part is selected. Refreshing both snapshots lets the
		// next Update persist the change under the current car's keys.
		if (activePart != -1)
		{
			Parts[activePart].renderer.material.color = new Color(paintColorRed,paintColorGreen,paintColorBlue);
			
			bodyColor0 = Parts[0].renderer.material.color;
			centerlineColor0 = Parts[1].renderer.material.color;
		}
	}
	
	/// <summary>
	/// Fetches the parts again and gives Parts[0] and Parts[1] independent random RGB values in the
	/// 0 to 1 range. It then snapshots them and stores both colours under the active car's keys.
	/// For a car index outside 0 to 2, nothing is stored.
	/// </summary>
	public void randomColors () {
		Parts = GameObject.FindGameObjectsWithTag("Color");
		for (int i=0; i < 2; i++)
		{
			paintColorRed = Random.Range(0.0f,1.0f);
			paintColorGreen = Random.Range(0.0f,1.0f);
			paintColorBlue = Random.Range(0.0f,1.0f);
			Parts[i].renderer.material.color = new Color(paintColorRed,paintColorGreen,paintColorBlue);
		}
		bodyColor0 = Parts[0].renderer.material.color;
		centerlineColor0 = Parts[1].renderer.material.color;
		
		// Each branch writes all six keys for one car, so body and centerline stay consistent in
		// PlayerPrefs after a randomization.
		if (activeCar == 0)
		{	
			PlayerPrefs.DeleteKey("bodyColorR0");
			PlayerPrefs.SetFloat("bodyColorR0", bodyColor0.r);
			PlayerPrefs.DeleteKey("bodyColorG0");
			PlayerPrefs.SetFloat("bodyColorG0", bodyColor0.g);
			PlayerPrefs.DeleteKey("bodyColorB0");
			PlayerPrefs.SetFloat("bodyColorB0", bodyColor0.b);
			PlayerPrefs.DeleteKey("centerColorR0");
			PlayerPrefs.SetFloat("centerColorR0", centerlineColor0.r);
			PlayerPrefs.DeleteKey("centerColorG0");
			PlayerPrefs.SetFloat("centerColorG0", centerlineColor0.g);
			PlayerPrefs.DeleteKey("centerColorB0");
			PlayerPrefs.SetFloat("centerColorB0", centerlineColor0.b);
		}
		else if (activeCar == 1)
		{
			PlayerPrefs.DeleteKey("bodyColorR1");
			PlayerPrefs.SetFloat("bodyColorR1", bodyColor0.r);
			PlayerPrefs.DeleteKey("bodyColorG1");
			PlayerPrefs.SetFloat("bodyColorG1", bodyColor0.g);
			PlayerPrefs.DeleteKey("bodyColorB1");
			PlayerPrefs.SetFloat("bodyColorB1", bodyColor0.b);
			PlayerPrefs.DeleteKey("centerColorR1");
			PlayerPrefs.SetFloat("centerColorR1", centerlineColor0.r);
			PlayerPrefs.DeleteKey("centerColorG1");
			PlayerPrefs.SetFloat("centerColorG1", centerlineColor0.g);
			PlayerPrefs.DeleteKey("centerColorB1");
			PlayerPrefs.SetFloat("centerColorB1", centerlineColor0.b);
		}
		else if (activeCar == 2)
		{
			PlayerPrefs.DeleteKey("bodyColorR2");
			PlayerPrefs.SetFloat("bodyColorR2", bodyColor0.r);
			PlayerPrefs.DeleteKey("bodyColorG2");
			PlayerPrefs.SetFloat("bodyColorG2", bodyColor0.g);
			PlayerPrefs.DeleteKey("bodyColorB2");
			PlayerPrefs.SetFloat("bodyColorB2", bodyColor0.b);
			PlayerPrefs.DeleteKey("centerColorR2");
			PlayerPrefs.SetFloat("centerColorR2", centerlineColor0.r);
			PlayerPrefs.DeleteKey("centerColorG2");
			PlayerPrefs.SetFloat("centerColorG2", centerlineColor0.g);
			PlayerPrefs.DeleteKey("centerColorB2");
			PlayerPrefs.SetFloat("centerColorB2", centerlineColor0.b);
		}
	}
}
