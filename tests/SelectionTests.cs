/*
 * Walks the mode, track and car selection screens (levels 1, 2 and 3) through clicks, keys and
 * typed text. Each test checks what a screen sends to PasaSeleccionCar, which level it loads, and
 * how locked choices and saved records are shown.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SelectModeTests : GameTest
{
	[Fact]
	public void ContinueSendsTheModeSavesTheNameAndLoadsTheTrackScreen()
	{
		PasaSeleccionCar pasa = Play(1);
		Engine.Type("Ana");
		Frames();
		Click("continue");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(1, pasa.pasaMode);
		Assert.Equal("Ana", PlayerPrefs.GetString("playerName"));
	}

	[Fact]
	public void AnEmptyNameStaysWithAWarningAndANameIsCutAtTenCharacters()
	{
		PlayerPrefs.SetInt("PlayerPoints", 1234);
		Play(1);
		Assert.NotNull(Drawn("1234"));
		// With no name, continue stays on level 1 and shows a warning; a 20-character name keeps
		// only its first ten characters.
		Click("continue");
		Frames();
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(Drawn("Player name needed"));
		Engine.Type("Alexandrina Victoria");
		Frames();
		Assert.Equal("Alexandrin", Engine.Gui.Single(d => d.kind == "textfield").text);
	}

	[Fact]
	public void DemoRaceSendsCarTwoTrackOneNormalAndLoadsLevelSeven()
	{
		PasaSeleccionCar pasa = Play(1);
		Engine.Type("Ana");
		Frames();
		Click("demo race");
		Assert.NotNull(Drawn("[ demo race ]"));
		Click("continue");
		Assert.Equal(7, Application.loadedLevel);
		Assert.Equal(new[] { 2, 1, 0, 0 }, new[] { pasa.pasaCar, pasa.pasaTrack, pasa.pasaDirection, pasa.pasaMode });
	}
}

public class SelectTrackTests : GameTest
{
	[Fact]
	public void ContinueSendsTrackAndDirectionAndLoadsTheCarScreen()
	{
		PasaSeleccionCar pasa = Play(2);
		Click("reverse");
		// After the click, reverse is shown as a label.
		Assert.Contains(Engine.Gui, d => d.kind == "label" && d.text == "reverse");
		Click("continue");
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(0, pasa.pasaTrack);
		Assert.Equal(1, pasa.pasaDirection);
	}

	[Fact]
	public void ALockedTrackShowsItsUnlockLineAndBlocksContinue()
	{
		PasaSeleccionCar pasa = Play(2);
		// Side buttons 1 and 2 are locked tracks and show their unlock lines, so continue stays
		// put, and left goes back to track 0; saving PlayerTrack 1 then makes track 1 available.
		ClickSide(2);
		Assert.NotNull(Drawn("Win on Twister One to unlock"));
		ClickSide(1);
		Assert.NotNull(Drawn("Win on Ring to unlock"));
		Click("continue");
		Frames();
		Assert.Equal(2, Application.loadedLevel);
		Engine.Press("left");
		Frames();
		Click("continue");
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(0, pasa.pasaTrack);

		PlayerPrefs.SetInt("PlayerTrack", 1);
		Engine.Load(2);
		Frames();
		ClickSide(1);
		Assert.NotNull(Drawn("Available"));
		Click("continue");
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(1, pasa.pasaTrack);
	}

	[Fact]
	public void ArrowsShowTheNextTrackWithItsFastestLapAndBackLoadsTheModeScreen()
	{
		PlayerPrefs.SetString("playerName", "Ana");
		// A lap record of 83.46 s for track 1 is shown as 1:23:4 after the player's name.
		PlayerPrefs.SetFloat("lapRecord1", 83.46f);
		Play(2);
		Engine.Press("right");
		Frames(2);
		Assert.Equal("Twister One", GameObject.Find("TrackText").GetComponent<GUIText>().text);
		Assert.NotNull(Drawn("Ana's Fastest Lap 1:23:4"));
		Assert.True(GameObject.Find("Twister One").active);
		Assert.Null(GameObject.Find("B Ring"));
		Assert.NotNull(Drawn("Win on Ring to unlock"));
		Click("continue");
		Assert.Equal(2, Application.loadedLevel);
		Click("back");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void FormatTimeGivesMinutesSecondsAndTenths()
	{
		var select = new GameObject("Select").AddComponent<SelectTrack>();
		// 83.46 s is 1 minute, 23 seconds and a tenth of 4; 65 s gives 1:5:0, with the seconds not
		// padded.
		Assert.Equal("1:23:4", select.FormatTime(83.46f));
		Assert.Equal("1:5:0", select.FormatTime(65));
	}
}

public class SelectCarTests : GameTest
{
	[Fact]
	public void ContinueLoadsTheRaceOfTheChosenTrack()
	{
		PlayerPrefs.SetInt("PlayerCar", 1);
		PasaSeleccionCar pasa = Play(0);
		pasa.SetSelectTrack(2);
		pasa.SetSelectCar(1);
		// Track 2 makes continue load level 6, which is 4 + track.
		Engine.Load(3);
		Frames();
		Click("continue");
		Assert.Equal(6, Application.loadedLevel);
		Assert.Equal(1, pasa.pasaCar);
	}

	[Fact]
	public void ALockedCarShowsItsValueAndBlocksContinue()
	{
		PasaSeleccionCar pasa = Play(3);
		// Cars 1 and 2 are locked and show their value. Saving PlayerCar 2 makes car 2 available
		// and picked, and continue then loads level 4 for track 0.
		ClickSide(1);
		Assert.NotNull(Drawn("Value 50.000 Points"));
		ClickSide(2);
		Assert.NotNull(Drawn("Value 100.000 Points"));
		Click("continue");
		Frames();
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(0, pasa.pasaCar);

		PlayerPrefs.SetInt("PlayerCar", 2);
		Engine.Load(3);
		Frames();
		ClickSide(2);
		Assert.Equal(2, pasa.pasaCar);
		Assert.NotNull(Drawn("available"));
		Click("continue");
		Assert.Equal(4, Application.loadedLevel);
	}

	[Fact]
	public void RotateArrowsAndBack()
	{
		Play(3);
		GameObject car = GameObject.Find("Car0");
		Click("ROTATE");
		// ROTATE turns the car about 10° in 50 frames.
		Frames(50);
		Assert.InRange(car.transform.eulerAngles.y, 9f, 11f);
		Engine.Press("right");
		Frames();
		Assert.Equal("BR 370 ST", GameObject.Find("CarText").GetComponent<GUIText>().text);
		Assert.False(car.active);
		Assert.NotNull(Drawn("Value 50.000 Points"));
		Click("continue");
		Assert.Equal(3, Application.loadedLevel);
		Click("back");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Theory]
	[InlineData(0, "Specular")]
	[InlineData(1, "Reflective/Specular")]
	public void ReflectiveShadersAreSwappedByPerformance(int performance, string shader)
	{
		PlayerPrefs.SetInt("Performance", performance);
		Play(3);
		Frames();
		// Performance 0 gives the plain Specular shader and vertex lighting on Luz Solar, while
		// performance 1 gives the reflective shader and pixel lighting.
		Assert.Same(Shader.Find(shader), GameObject.Find("Car0").renderer.material.shader);
		Assert.Equal(performance == 0 ? LightRenderMode.ForceVertex : LightRenderMode.ForcePixel, GameObject.Find("Luz Solar").light.renderMode);
	}
}
