using UnityEngine;

/// <summary>
/// Measures the frame rate over its first testSeconds, stores PlayerPrefs "Performance" (1 when
/// fast enough for per-pixel light and motion blur, else 0) and then sets passTest.
/// </summary>
public class GraphicTest : MonoBehaviour {
	
	public float testSeconds = 2f;
	public float minFrameRate = 30f;
	public bool passTest = false;
	private float elapsed = 0f;
	private int frames = 0;
	
	void Update () {
		if (passTest)
			return;
		
		frames++;
		elapsed += Time.deltaTime;
		
		if (elapsed >= testSeconds) {
			float frameRate = frames / elapsed;
			PlayerPrefs.SetInt("Performance", frameRate >= minFrameRate ? 1 : 0);
			passTest = true;
		}
	}
}
