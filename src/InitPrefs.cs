using UnityEngine;

/// <summary>
/// Sits on "PasaVariables" beside PasaSeleccionCar: keeps that object across level loads and
/// reads the player's points.
/// </summary>
public class InitPrefs : MonoBehaviour {
	
	public int Points;
	
	void Awake () {
		// PasaSeleccionCar lleva las selecciones de un nivel a otro
		DontDestroyOnLoad(gameObject);
		Points = PlayerPrefs.GetInt("PlayerPoints");
	}
}
