/*
 * Checks the paint screen (level 3) and PasaSeleccionCar. Colours go onto parts and into prefs
 * keyed by car index, each car gets its saved colours back, and choices sent by broadcast survive
 * a level load.
 */
using UnityEngine;
using Xunit;

public class PaintTests : GameTest
{
	[Fact]
	public void SlidersPaintTheChosenPartAndSaveItForTheCar()
	{
		Play(3);
		Click("BODY");
		// Slides 0, 1 and 2 set red, green and blue, and a red of 0.8 is shown as "Red: 8".
		Engine.Slide(0, 0.8f);
		Engine.Slide(1, 0.2f);
		Engine.Slide(2, 0.4f);
		Frames(2);
		Assert.Equal(new Color(0.8f, 0.2f, 0.4f), GameObject.Find("Centerline").renderer.material.color);
		Assert.NotNull(Drawn("Red: 8"));
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("centerColorR0"));
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("centerColorB0"));
	}

	[Fact]
	public void ColorizeSavesRandomColoursAndEachCarGetsItsOwnBack()
	{
		PlayerPrefs.SetFloat("bodyColorR1", 0.5f);
		PasaSeleccionCar pasa = Play(3);
		Renderer body = GameObject.Find("Body").renderer;
		Click("COLORIZE");
		Frames();
		Color painted = body.material.color;
		Assert.Equal(painted.r, PlayerPrefs.GetFloat("bodyColorR0"));
		Assert.Equal(painted.g, PlayerPrefs.GetFloat("bodyColorG0"));
		pasa.gameObject.BroadcastMessage("SetSelectCar", 1);
		Frames();
		// Car 1 has only its red saved, so its body becomes (0.5, 0, 0).
		Assert.Equal(new Color(0.5f, 0, 0), body.material.color);
		pasa.gameObject.BroadcastMessage("SetSelectCar", 0);
		Frames();
		Assert.Equal(painted, body.material.color);
	}
}

public class ChoicesTests : GameTest
{
	[Fact]
	public void TheBroadcastChoicesArriveAndLiveOnAcrossLevels()
	{
		PlayerPrefs.SetInt("PlayerPoints", 40);
		PlayerPrefs.SetInt("Performance", 1);
		PasaSeleccionCar pasa = Play(0);
		GameObject go = pasa.gameObject;
		go.BroadcastMessage("SetSelectCar", 2);
		go.BroadcastMessage("SetSelectTrack", 1);
		go.BroadcastMessage("SetSelectDirection", 1);
		go.BroadcastMessage("SetSelectMode", 1);
		go.BroadcastMessage("SetPoints", 10);
		go.BroadcastMessage("SetPoints", 5);
		Frames();
		// Car 2 gives 7 laps, the two SetPoints calls add up to 15, and GlobalPoints holds the 40
		// taken from prefs.
		Assert.Equal(new[] { 2, 1, 1, 1, 7, 1 }, new[] { pasa.pasaCar, pasa.pasaTrack, pasa.pasaDirection, pasa.pasaMode, pasa.totalLaps, pasa.performance });
		Assert.Equal(15, Field<int>(pasa, "tempPoints"));
		Assert.Equal(40, Field<object>(pasa, "GlobalPoints"));
		Engine.Load(1);
		Frames();
		Assert.Same(pasa, GameObject.Find("PasaVariables").GetComponent<PasaSeleccionCar>());
		Assert.Equal(2, pasa.pasaCar);
	}

	[Fact]
	public void LapsFollowTheCarAndALockedCarFallsBackToCarZero()
	{
		PasaSeleccionCar pasa = Play(0);
		pasa.SetSelectCar(1);
		Frames();
		Assert.Equal(5, pasa.totalLaps);
		// A car of -1 falls back to car 0, but the laps follow only a frame later: first 5, then
		// 3.
		pasa.SetSelectCar(-1);
		Frames();
		Assert.Equal(0, pasa.pasaCar);
		Assert.Equal(5, pasa.totalLaps);
		Frames();
		Assert.Equal(3, pasa.totalLaps);
	}

	[Fact]
	public void ThePaintScreensColoursAreCarried()
	{
		PasaSeleccionCar pasa = Play(3);
		Click("COLORIZE");
		Frames(2);
		Assert.Equal(GameObject.Find("Body").renderer.material.color, pasa.bodyColor);
		Assert.Equal(GameObject.Find("Centerline").renderer.material.color, pasa.centerlineColor);
		Assert.NotEqual(new Color(0, 0, 0), pasa.bodyColor);
	}
}
