/*
 * Walks the menu level through its start-up: the logo holds while the loaded sound plays, then it
 * fades while the performance test runs, and start appears only after that test. Streaming
 * progress and GraphicTest on its own are checked separately.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void MenuShowsStartOnceTheLogoFadedAndThePerformanceTestPassed()
	{
		Play(0);
		var logo = GameObject.Find("Logo").GetComponent<GUITexture>();
		GameObject.Find("GraphicTest").GetComponent<GraphicTest>().testSeconds = 6f;
		Frames(190);
		Assert.Equal(1f, logo.color.a);
		Assert.True(GameObject.Find("LoadedSound").audio.isPlaying);
		Frames(65);
		Assert.True(logo.color.a <= 0);
		Assert.NotNull(Drawn("Testing Performance"));
		Assert.Null(Drawn("start"));
		Frames(60);
		Assert.Null(Drawn("Testing Performance"));
		Click("start");
		Assert.Equal(1, Application.loadedLevel);
	}
}

public class MenuStreamingTests : GameTest
{
	[Fact]
	public void FullScreenGoesAfterItsFirstClickAndAStreamingLevelShowsItsPercentage()
	{
		Application.SetStreamProgress(1, 0.456f);
		Play(0);
		Assert.NotNull(Drawn("loading"));
		// A stream progress of 0.456 for level 1 is shown rounded, as 46.
		Assert.NotNull(Drawn("46"));
		Assert.Null(Drawn("start"));
		Click("Full Screen");
		Assert.True(Screen.fullScreen);
		Frames();
		Assert.Null(Drawn("Full Screen"));
	}

	[Theory]
	[InlineData(0.02f, 1)]
	[InlineData(0.05f, 0)]
	public void PerformanceTestStoresWhetherTheFrameRateIsFastEnough(float deltaTime, int performance)
	{
		// At 0.02 s a frame the test stores Performance 1, and at 0.05 s it stores 0; neither
		// happens within 10 frames, but both are done by 110.
		Time.deltaTime = deltaTime;
		GraphicTest test = null;
		Engine.Build(() => test = new GameObject("Test").AddComponent<GraphicTest>());
		Frames(10);
		Assert.False(test.passTest);
		Assert.False(PlayerPrefs.HasKey("Performance"));
		Frames(100);
		Assert.True(test.passTest);
		Assert.Equal(performance, PlayerPrefs.GetInt("Performance"));
	}
}
