using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void PreloaderHandsOverToTheTitleScreen()
	{
		Game.Start();
		Assert.NotNull(GameObject.Find("Splashscreens"));
		Assert.True(Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.TITLE_SCREEN_INDEX; }, 20f));
		Assert.NotNull(GameObject.Find("Title Panel"));
		Assert.Null(GameObject.Find("Splashscreens"));
		Assert.NotNull(GameObject.Find("_UniversalManagers"));
	}
}
