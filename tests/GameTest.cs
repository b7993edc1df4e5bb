using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is global: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine and no saved prefs, with the host's level builders.</summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Engine.Reset();
		Engine.LevelBuilder = Levels.Build;
		PlayerPrefs.DeleteAll();
		CarAI_V3.startRace = null;
	}

	public void Dispose() { Assert.Empty(Engine.Errors); }

	/// <summary>Runs frames; a test fails as soon as the loop logged an exception.</summary>
	protected static void Frames(int count = 1)
	{
		Engine.Step(count);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>The menu first, as the game starts (it leaves "PasaVariables" behind), then level n.</summary>
	protected static PasaSeleccionCar Play(int level)
	{
		Engine.Load(0);
		Frames();
		if (level != 0) { Engine.Load(level); Frames(); }
		return GameObject.Find("PasaVariables").GetComponent<PasaSeleccionCar>();
	}

	/// <summary>The race of these choices, loaded from the menu; its first frame is the test's.</summary>
	protected static PasaSeleccionCar Race(int car = 0, int track = 0, int direction = 0, int mode = 1, int performance = 1)
	{
		PlayerPrefs.SetInt("Performance", performance);
		PasaSeleccionCar pasa = Play(0);
		pasa.SetSelectCar(car);
		pasa.SetSelectTrack(track);
		pasa.SetSelectDirection(direction);
		pasa.SetSelectMode(mode);
		Engine.Load(4 + track);
		return pasa;
	}

	protected static CarAI_V3 Car(string name) { return GameObject.Find(name).GetComponent<CarAI_V3>(); }

	protected static GUI.Drawn Drawn(string text) { return Engine.Gui.FirstOrDefault(d => d.text == text); }

	protected static void Click(string button)
	{
		GUI.Drawn b = Engine.Gui.First(d => d.kind == "button" && d.text == button);
		Engine.Click(b.rect.x + b.rect.width / 2, b.rect.y + b.rect.height / 2);
		Frames();
	}

	/// <summary>The side buttons carry no text: the first, second or third one down. The screen shows the pick a frame later.</summary>
	protected static void ClickSide(int index)
	{
		GUI.Drawn b = Engine.Gui.Where(d => d.kind == "button" && d.text == "").ElementAt(index);
		Engine.Click(b.rect.x + 1, b.rect.y + 1);
		Frames(2);
	}

	protected static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
	}

	protected static void SetField(object target, string name, object value)
	{
		target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}
}
