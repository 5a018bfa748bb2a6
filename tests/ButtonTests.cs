/*
 * Plays the example's scenes to check what the game's buttons do: restart, random play, rewarded
 * videos, the rate dialog and the pause message, along with the ad and fail counters kept in
 * PlayerPrefs. Each test boots a fresh world and seeds the PlayerPrefs counters it needs. It then
 * drives taps, clicks and waits as text commands and reads the outcome from objects found by name,
 * from PlayerPrefs or from the console log that PlayTest captures.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class ButtonTests : PlayTest
{
	/// <summary>
	/// Three early taps miss, and game over shows 1.1 s after the third (see LevelTests), so
	/// RestartButton can then be clicked.
	/// </summary>
	static void Fail() => Run("tap", "tap", "tap", "wait 1.1");

	[Theory]
	[InlineData(6, 0, true)]
	[InlineData(1, 0, false)]
	[InlineData(1, 1, true)]
	public void RestartReloadsTheLevelAndEveryFifthFailShowsAnAdFromSceneSixOrAfterRandomPlay(int level, int canRandom, bool ad)
	{
		Boot(0);
		PlayerPrefs.SetInt("FailTimes", 4);
		PlayerPrefs.SetInt("canrandom", canRandom);
		Run("load " + level);
		Fail();
		Run("click RestartButton Restart");
		Assert.Equal(ad, log.ToString().Contains("Advertisement shown"));
		Assert.Equal(ad ? 0 : 5, PlayerPrefs.GetInt("FailTimes"));
		// The reload waits about a second, so only after this wait are DOTween cleared, the same
		// level loaded and its lives full again.
		Run("wait 1.1");
		Assert.Contains("DOtween Cleared", log.ToString());
		Assert.Equal(level, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal("life_on", Sprite("MissItem_0"));
	}

	[Fact]
	public void TheLastLevelOffersRandomPlayWhichLoadsALevelAndTurnsTheAdChecksOn()
	{
		Boot(0);
		PlayerPrefs.SetInt("failtime", 2);
		// The rate dialog is submitted first, since while it is shown it locks taps (see the rate
		// test below).
		Run("load 25", "click RateItem SubmitRate");
		ToBounce();
		Run("tap", "wait 2.1");
		Assert.True(Shown("Panel_LevelFinish"));
		Assert.Equal(25, SceneManager.GetActiveScene().buildIndex);
		// failtime is set again so the test can show that RandomLevel resets it to 0.
		PlayerPrefs.SetInt("failtime", 2);
		Run("click RandomButton RandomLevel", "frames 1");
		// The random level may be any of 1 to Scenes.LastLevel, so only the range is checked.
		Assert.InRange(SceneManager.GetActiveScene().buildIndex, 1, Scenes.LastLevel);
		Assert.Equal(1, PlayerPrefs.GetInt("canrandom"));
		Assert.Equal(0, PlayerPrefs.GetInt("failtime"));
	}

	[Theory]
	[InlineData(6, true)]
	[InlineData(1, false)]
	public void EveryThirdLevelPassedFromSceneSixShowsAnAd(int level, bool ad)
	{
		Boot(0);
		PlayerPrefs.SetInt("PassTime", 2);
		Run("load " + level);
		ToBounce();
		Run("tap", "wait 2.1");
		Assert.Equal(ad, log.ToString().Contains("Advertisement shown"));
		Assert.Equal(ad ? 0 : 3, PlayerPrefs.GetInt("PassTime"));
	}

	[Theory]
	[InlineData(ShowResult.Finished)]
	[InlineData(ShowResult.Skipped)]
	[InlineData(ShowResult.Failed)]
	public void AFinishedRewardedVideoGivesInfiniteLives(ShowResult result)
	{
		Boot(0);
		PlayerPrefs.SetInt("failtime", 3);
		PlayerPrefs.SetInt("PassTime", 2);
		Advertisement.result = result;
		Run("load 1", "click skipButton showRewardADs");
		bool infinite = result == ShowResult.Finished;
		Assert.Equal(0, PlayerPrefs.GetInt("PassTime"));
		Assert.Equal(infinite, Shown("infinte"));
		Assert.Equal(!infinite, Shown("skipButton"));
		Assert.Equal(!infinite, Shown("Lives"));
		Run("tap");
		Assert.Equal(infinite ? 3 : 2, Game.MissCount);
	}

	[Fact]
	public void TapsAreLockedWhileThePointerIsOverTheSkipButton()
	{
		Boot(0);
		PlayerPrefs.SetInt("failtime", 3);
		// enter and exit move the pointer onto and off the button; the tap in between is ignored,
		// so no life is lost.
		Run("load 1", "enter skipButton", "tap");
		Assert.Equal(3, Game.MissCount);
		Run("exit skipButton", "tap");
		Assert.Equal(2, Game.MissCount);
	}

	[Theory]
	[InlineData(3, false)]
	[InlineData(4, true)]
	public void TheRateDialogLocksTapsUntilSubmittedAndOpensTheStoreForFourStarsOrMore(int stars, bool store)
	{
		// Scene 15 opens with the rate dialog, and while it is shown the first tap costs no life.
		Boot(15);
		Run("frames 1", "tap");
		Assert.Equal(3, Game.MissCount);
		// ClickStar n lights stars up to n and leaves star 5 off when n is below 5. Submitting
		// with 4 or more opens the store page for Scenes.AppId.
		Run("click RateItem ClickStar " + stars);
		Assert.Equal("star_open", Sprite("RateStar" + stars));
		Assert.Equal("star_close", Sprite("RateStar5"));
		Run("click RateItem SubmitRate");
		Assert.Equal(store, log.ToString().Contains("OpenURL market://details?id=" + Scenes.AppId));
		Assert.False(Shown("RateItem"));
		Run("tap");
		Assert.Equal(2, Game.MissCount);
		// Once rated, reloading the scene no longer shows the dialog, and CleanRateSave clears
		// IsRate.
		Run("load 15");
		Assert.False(Shown("RateItem"));
		Run("click RateController CleanRateSave");
		Assert.Equal(0, PlayerPrefs.GetInt("IsRate"));
	}

	[Fact]
	public void PausingTheAppSendsFailToClose()
	{
		// The pause command sends OnApplicationPause true and then false to live behaviours, and
		// the game reports FailToClose with the level number.
		Boot(3);
		Run("frames 1", "pause");
		Assert.Contains("GameAnalytics design FailToClose:Level3", log.ToString());
	}
}
