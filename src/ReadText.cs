/*
 * Writes each line of a text file to the Unity console, or one message naming the path when the
 * file does not exist.
 */
using UnityEngine;
using System.IO;

public class ReadText : MonoBehaviour {

	public void ReadFile (string file) {
		if (System.IO.File.Exists(file)) {
			StreamReader reader = System.IO.File.OpenText(file);
			string line;
			while ( (line = reader.ReadLine()) != null) {
				Debug.Log(line);
			}
			reader.Close();
		} else {
			Debug.Log("Could not Open the file: " + file + " for reading.");
		}
	}
}
