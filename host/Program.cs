// The start: loads level 0, then reads one command a line from standard input, runs the frames
// asked for and prints the screen. Commands: wait N, click TEXT, click X Y, key NAME,
// axis NAME VALUE, type TEXT, slider I VALUE.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Engine.Reset();
		Engine.LevelBuilder = Levels.Build;
		Engine.Load(0);
		Engine.Step();
		Print();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			Console.WriteLine("> " + line);
			try
			{
				if (Run(line)) Print();
			}
			catch (FormatException) { Console.WriteLine("? what: " + line); }
		}
	}

	/// <summary>Feeds a command's input and runs its frames; false when the command is not known.</summary>
	static bool Run(string line)
	{
		string[] words = line.Split(new[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1] : "";
		string[] args = rest.Split(' ');
		int frames = 1;
		switch (words[0])
		{
			case "wait": frames = int.Parse(rest, CultureInfo.InvariantCulture); break;
			case "key": Engine.Press(rest); break;
			case "type": Engine.Type(rest); break;
			case "axis": Engine.Axis(args[0], Number(args[1])); break;
			case "slider": Engine.Slide(int.Parse(args[0], CultureInfo.InvariantCulture), Number(args[1])); break;
			case "click":
				float x, y;
				if (args.Length == 2 && float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
					&& float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
					Engine.Click(x, y);
				else
				{
					GUI.Drawn button = Engine.Gui.FirstOrDefault(d => d.kind == "button" && d.text == rest);
					if (button == null) { Console.WriteLine("no button \"" + rest + "\" on the screen"); return false; }
					Engine.Click(button.rect.x + button.rect.width / 2, button.rect.y + button.rect.height / 2);
				}
				break;
			default: Console.WriteLine("? commands: wait N, click TEXT, click X Y, key NAME, axis NAME VALUE, type TEXT, slider I VALUE"); return false;
		}
		int errors = Engine.Errors.Count, level = Application.loadedLevel;
		Engine.Step(frames);
		// A new level shows its screen after its first frame.
		if (Application.loadedLevel != level) Engine.Step();
		foreach (var error in Engine.Errors.Skip(errors).GroupBy(e => string.Join("\n", e.Split('\n').Take(2))))
			Console.WriteLine("EXCEPTION (" + error.Count() + "x) " + error.Key);
		return true;
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	static void Print()
	{
		Console.WriteLine("== level " + Application.loadedLevel + ", time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
		foreach (GUI.Drawn d in Engine.Gui)
		{
			string text = (d.text ?? "").Replace("\n", " / ");
			if (d.kind == "button") Console.WriteLine("  [" + text + "] at " + d.rect);
			else if (text != "") Console.WriteLine("  " + d.kind + ": " + text);
		}
		foreach (GUIText t in UnityEngine.Object.FindObjectsOfType(typeof(GUIText)))
			Console.WriteLine("  text " + t.name + ": " + t.text);
		// The 3D view, which is not drawn: the cameras on and each car.
		foreach (Camera c in UnityEngine.Object.FindObjectsOfType(typeof(Camera)))
			Console.WriteLine("  camera " + c.name + " (field of view " + c.fieldOfView.ToString("0.0", CultureInfo.InvariantCulture) + ")");
		foreach (CarAI_V3 car in UnityEngine.Object.FindObjectsOfType(typeof(CarAI_V3)))
			Console.WriteLine("  car " + car.name + " at " + car.transform.position + ", steer " + car.collFL.steerAngle.ToString("0.0", CultureInfo.InvariantCulture)
				+ ", torque " + car.collBL.motorTorque.ToString("0", CultureInfo.InvariantCulture) + ", brake " + car.collBL.brakeTorque.ToString("0", CultureInfo.InvariantCulture)
				+ ", engine " + car.engineRPM + " rpm" + (car.outOfTrack ? ", off the track" : ""));
	}
}
