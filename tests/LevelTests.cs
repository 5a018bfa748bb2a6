/*
 * Checks play inside a level: how taps at different ball heights score, miss and end the game, the
 * effects and modes of each level, and what finishing a level saves. Each test boots a scene and
 * brings the ball to the bounce or into the hit zone with PlayTest's helpers. It then taps and
 * waits and reads text, sprites, PlayerPrefs, the time scale and material values from named
 * objects.
 */
using UnityEngine;
using Xunit;

public class LevelTests : PlayTest
{
	[Theory]
	[InlineData(0)]
	[InlineData(3)] // the ball has risen to 1.12, within a tenth of the zone from its middle
	public void PerfectAtTheBounceAddsSevenCountedUpAPointATenthOfASecond(int late)
	{
		Boot(1);
		ToBounce();
		Run("frames " + late, "tap", "wait 0.35");
		Assert.True(Shown("PrefectText"));
		Assert.InRange(int.Parse(Text("ScoreText")), 2, 4);
		Run("wait 0.6");
		Assert.Equal("7", Text("ScoreText"));
	}

	[Fact]
	public void ATapOutOfReachMissesAndOneInsideTheZoneHitsForTwo()
	{
		Boot(10);
		// Scene 10 starts with the ball out of reach, so the first tap misses and takes one of
		// three lives.
		Run("tap");
		Assert.Equal(2, Game.MissCount);
		IntoZone();
		// Inside the zone but above its middle, the hit scores 2 and is rated Nice.
		Run("tap", "wait 0.5");
		Assert.True(Shown("HitText"));
		Assert.Equal("2", Text("ScoreText"));
		Assert.Equal("Nice", Sprite("ResultItem"));
	}

	[Fact]
	public void ThreeMissesEndTheGameAndThreeFailedTriesInARowShowTheSkipButton()
	{
		Boot(0);
		// TotalScore 5 stands for a score carried from earlier levels. Game over shows it as both
		// score and best, then resets TotalScore to 0.
		PlayerPrefs.SetInt("TotalScore", 5);
		Run("load 1");
		Assert.False(Shown("skipButton"));
		Run("tap");
		Assert.Equal("life_off", Sprite("MissItem_0"));
		Assert.True(Shown("MissItem_0_Effect"));
		Run("frames 1");
		// A miss shakes the camera off its rest position at (0, 5, 0); by the time game over
		// shows, it is back there.
		Assert.NotEqual(new Vector3(0, 5, 0).ToString(), GameObject.Find("Main Camera").transform.position.ToString());
		Run("tap", "tap", "wait 0.9");
		Assert.False(Shown("GamerOverUI"));
		Run("wait 0.2");
		Assert.Equal(new Vector3(0, 5, 0).ToString(), GameObject.Find("Main Camera").transform.position.ToString());
		Assert.Equal("5", Text("Score_over"));
		Assert.Equal("5", Text("BestScore_over"));
		Assert.Equal(0, PlayerPrefs.GetInt("TotalScore", -1));
		// Each game over raises failtime by one, and after the third in a row the restarted level
		// shows the skip button.
		for (int fail = 1; fail < 3; fail++)
		{
			Assert.Equal(fail, PlayerPrefs.GetInt("failtime"));
			Run("click RestartButton Restart", "wait 1.1", "tap", "tap", "tap", "wait 1.1");
		}
		Run("click RestartButton Restart", "wait 1.1");
		Assert.True(Shown("skipButton"));
	}

	[Fact]
	public void HittingEveryBallRatesTheLevelSavesTheScoresAndLoadsTheNext()
	{
		Boot(1);
		ToBounce();
		// One Perfect finishes scene 1: it fills the progress bar, saves 7 as the best score and
		// reports it to the leaderboard. 0.3 s later scene 2 loads with the score kept.
		Run("tap", "wait 1.8");
		Assert.Equal(1f, GameObject.Find("LevelProgressBar").GetComponent<UnityEngine.UI.Image>().fillAmount, 0.02f);
		Assert.Equal("Perfect", Sprite("ResultItem"));
		Assert.Equal(7, PlayerPrefs.GetInt("BestScore"));
		Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID reported 7", log.ToString());
		Run("wait 0.3");
		Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
		Assert.Equal(2, PlayerPrefs.GetInt("NowLevel"));
		Assert.Equal("7", Text("ScoreText"));
		// The same kind of tap that scene 10 rates Nice is rated Great here, after the Perfect
		// that ended scene 1.
		IntoZone();
		Run("tap");
		Assert.Equal("Great", Sprite("ResultItem"));
	}

	[Fact]
	public void TheSecondHitInARowAddsThreeAtOnceAndShowsTheComboASecondLater()
	{
		Boot(2);
		ToBounce();
		Run("tap");
		// The combo's bonus lands in TotalScore at once, while ComboText waits a second to show.
		Assert.Equal(17, PlayerPrefs.GetInt("TotalScore"));
		Assert.False(Shown("ComboText"));
		Run("wait 1");
		Assert.True(Shown("ComboText"));
	}

	[Theory]
	[InlineData(1, 0.1f)]
	[InlineData(2, 0.2f)]
	[InlineData(3, 0.4f)]
	[InlineData(10, 0.6f)]
	public void TheFloorGlowsAndTimeSlowsWhileTheBallIsInReach(int level, float timeScale)
	{
		Boot(level);
		IntoZone();
		Run("frames 1");
		Assert.Equal(timeScale, Time.timeScale);
		Assert.Equal(2f, GameObject.Find("Floor").GetComponent<Renderer>().sharedMaterial.GetFloat("_MKGlowPower"));
	}

	[Fact]
	public void TheFingerTipAnimatesInReachAndStopsOnTheHit()
	{
		Boot(1);
		IntoZone();
		Run("frames 1");
		Assert.True(GameObject.Find("FingerTips").GetComponent<Animator>().enabled);
		Run("tap");
		Assert.False(GameObject.Find("FingerTips").GetComponent<Animator>().enabled);
		// The hit also puts the time scale back to 1.
		Assert.Equal(1f, Time.timeScale);
	}

	[Theory]
	[InlineData(3, 1, true)]  // two-sided: the first bounce turns the ball to 225, the opposite band
	[InlineData(4, 1, false)] // one direction: 225 is outside its band
	[InlineData(4, 2, true)]  // one direction: back at 45
	[InlineData(5, 1, true)]  // the horizontal platform is under the ball
	[InlineData(5, 2, false)] // the horizontal platform is away
	[InlineData(6, 1, true)]  // the ball rides VertiPlatform
	[InlineData(9, 1, true)]  // BallControl_Reverse moves the ball
	public void EachModeDecidesATapAtTheBounce(int level, int bounces, bool hit)
	{
		// A hit clears the level's last item and costs no life; a miss drops MissCount from 3 to
		// 2.
		Boot(level);
		ToBounce(bounces);
		Run("tap");
		Assert.Equal(hit, Game.TotalItem == 0);
		Assert.Equal(hit ? 3 : 2, Game.MissCount);
	}

	[Fact]
	public void TheCountdownRunsOutIntoGameOverAndHidesUnderInfiniteLives()
	{
		Boot(7);
		Run("frames 1");
		// Scene 7 counts down from 2, and game over follows about 1.5 s after it reaches 0. With
		// infinite lives from the rewarded video, the counter shrinks to size 0 and no game over
		// comes.
		Assert.Equal("2", GameObject.Find("BounceCountDown").GetComponent<TextMesh>().text);
		Run("wait 2.1");
		Assert.Equal("0", GameObject.Find("BounceCountDown").GetComponent<TextMesh>().text);
		Run("wait 1.5");
		Assert.True(Shown("GamerOverUI"));

		Boot(0);
		PlayerPrefs.SetInt("failtime", 3);
		Run("load 7", "click skipButton showRewardADs", "wait 3");
		Assert.Equal(0f, GameObject.Find("BounceCountDown").GetComponent<TextMesh>().characterSize);
		Assert.False(Shown("GamerOverUI"));
	}

	[Fact]
	public void TheDeformBallSquashesOneWayThenTheOther()
	{
		Boot(8);
		Run("wait 0.3");
		// The squash is compared as Vector3 text: 1.3 by 0.7 at 0.3 s, then swapped at 0.6 s.
		Assert.Equal("(1.30, 0.70, 1.00)", Ball.localScale.ToString());
		Run("wait 0.3");
		Assert.Equal("(0.70, 1.30, 1.00)", Ball.localScale.ToString());
	}
}
