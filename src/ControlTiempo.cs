using UnityEngine;

/// <summary>
/// Race board on "GameHUD". The level sets both fields; CarAI_V3, MultiCamara and SmoothLookAt
/// read them.
/// </summary>
public class ControlTiempo : MonoBehaviour {
	
	// Todos los coches de la carrera
	public GameObject[] racers;
	
	// Indice en racers del coche que siguen las camaras
	public int targetCar;
}
