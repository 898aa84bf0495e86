/*
 * Two startup tests check that the preloader's splash screens give way to the title screen within
 * 20 seconds, keeping the universal managers, and that a soft pause holds that hand-over until it
 * is lifted.
 */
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
		Assert.Equal(Constants.instance.PRELOADER_SCREEN_INDEX, ScreenManager.instance.previousLevelIndex);
	}

	[Fact]
	public void SoftPauseHoldsTheSoftUpdatedBehaviours()
	{
		Game.Start();
		// The pause is set only once the logo animations are enabled, so it lands partway through
		// the preloader.
		Game.RunUntil(delegate { return GameObject.Find("Preloader").GetComponent<PreloaderLogoAnimationsBehavior>().enabled; }, 20f);
		SoftPauseScript.softPaused = true;
		// A false result here means ten seconds passed without the title screen loading.
		Assert.False(Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.TITLE_SCREEN_INDEX; }, 10f));
		SoftPauseScript.softPaused = false;
		Assert.True(Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.TITLE_SCREEN_INDEX; }, 10f));
	}
}
