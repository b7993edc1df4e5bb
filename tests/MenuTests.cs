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
