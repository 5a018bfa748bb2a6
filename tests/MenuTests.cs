/*
 * Plays menu scene 0 to check its practice squares, the sign-in and leaderboard button, and the
 * arrow-key demos of the wheel, motion vectors, mover and particle affectors. Taps come through
 * Input.Tap as a touch or a mouse click, and arrows come through the hold command. Results are
 * read from components and material values of named objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : PlayTest
{
	static Transform Square1 => GameObject.Find("Square1").transform;
	static tapControl Practice => GameObject.Find("TapControl").GetComponent<tapControl>();

	[Fact]
	public void TheLeaderboardButtonShowsTheBestScoreReportedAndOnlySignsInAfterAFailedSignIn()
	{
		Boot(0);
		Run("frames 1");
		// Sign-in runs on the first frame and succeeds, since the stub's user refuses only when a
		// test says so.
		Assert.True(Social.localUser.authenticated);
		Run("load 1");
		ToBounce();
		Run("tap", "load 0", "click LeaderboardButton leadeboard");
		// After a Perfect of 7 in scene 1, the menu button prints that best score as the last log
		// line.
		Assert.EndsWith("Leaderboard YOUR_LEADERBOARD_ID best 7", log.ToString().TrimEnd());

		log.GetStringBuilder().Clear();
		Boot(0);
		// With sign-in refused, the button only tries to sign in again and prints no best score.
		Social.localUser.refuses = true;
		Run("frames 1", "click LeaderboardButton leadeboard");
		Assert.False(Social.localUser.authenticated);
		Social.localUser.refuses = false;
		Run("click LeaderboardButton leadeboard");
		Assert.True(Social.localUser.authenticated);
		Assert.DoesNotContain("best", log.ToString());
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ATapHitsTheSquaresNearTheirShadowsAndShowsTheMissTextWhenAllMiss(bool touch)
	{
		Boot(0);
		Run("frames 1");
		// The first tap comes while both squares are high, so it misses, shows MissText and leaves
		// both in bounce_list.
		Input.Tap(touch);
		Run("frames 1");
		var missText = GameObject.Find("MissText");
		Assert.True(missText != null);
		Assert.Equal(2, Practice.bounce_list.Length);
		missText.SetActive(false);
		while (Square1.position.y > 1.5f) Run("frames 1");
		Input.Tap(touch);
		Run("frames 1");
		Assert.Equal(new[] { "Square2" }, Practice.bounce_list.Select(b => b.name));
		Assert.False(missText.activeSelf);

		Boot(0);
		Run("frames 179"); // both squares land together at 3 s
		Input.Tap(touch);
		Run("frames 1");
		// A tap when both squares are down hits both, emptying bounce_list.
		Assert.Empty(Practice.bounce_list);
	}

	[Fact]
	public void TapsAreIgnoredWhileThePracticeIsOff()
	{
		Boot(0);
		Run("frames 1");
		// With isPlay false the practice is off, so a tap shows no MissText.
		GameObject.Find("PracticeController").GetComponent<gameController>().isPlay = false;
		Run("tap");
		Assert.False(Shown("MissText"));
	}

	[Fact]
	public void TheArrowsSpinTheWheelUpToItsCapAndSetTheClampedMotionAmount()
	{
		Boot(0);
		// Holding up for 1 s spins the wheel to -100, its cap, with the motion amount clamped at
		// 0.25. Half a second of down then gives -40 with the amount still clamped, and another
		// half second gives -0.2.
		Run("hold UpArrow 1");
		Assert.Equal(-100f, GameObject.Find("Wheel").GetComponent<Rigidbody>().angularVelocity.x);
		Assert.Equal(0.25f, GameObject.Find("MotionVectors").GetComponent<Renderer>().material.GetFloat("_MotionAmount"));
		Run("hold DownArrow 0.5");
		Assert.Equal(-40f, GameObject.Find("Wheel").GetComponent<Rigidbody>().angularVelocity.x, 0.01f);
		Assert.Equal(0.25f, GameObject.Find("MotionVectors").GetComponent<Renderer>().material.GetFloat("_MotionAmount"));
		Run("hold DownArrow 0.5");
		Assert.Equal(-0.2f, GameObject.Find("MotionVectors").GetComponent<Renderer>().material.GetFloat("_MotionAmount"), 0.001f);
	}

	[Fact]
	public void TheLivingParticlesTakeTheirAffectors()
	{
		Boot(0);
		// Both particle materials take the Mover's position, and the array also takes Square1's.
		Run("hold RightArrow 0.5");
		var mover = GameObject.Find("Mover").transform.position.ToString();
		var affectors = (Vector4[])GameObject.Find("LivingParticleArray").GetComponent<Renderer>().material.values["_Affectors"];
		Assert.Equal(new[] { mover, Square1.position.ToString() }, affectors.Select(a => new Vector3(a.x, a.y, a.z).ToString()));
		var affector = (Vector4)GameObject.Find("LivingParticles").GetComponent<Renderer>().material.values["_Affector"];
		Assert.Equal(mover, new Vector3(affector.x, affector.y, affector.z).ToString());
	}

	[Fact]
	public void TheArrowsMoveTheMoverAtItsSpeed()
	{
		Boot(0);
		// One second right and half a second up end at (3, 0, 1.5): a speed of 3 a second, with up
		// moving along z.
		Run("hold RightArrow 1", "hold UpArrow 0.5");
		Assert.Equal("(3.00, 0.00, 1.50)", GameObject.Find("Mover").transform.position.ToString());
	}

	[Fact]
	public void TestPrintsTheNameOfTheSingleInstance()
	{
		Boot(0);
		Run("frames 1");
		Assert.Contains("SingleInstance", log.ToString());
	}

	[Fact]
	public void TheSquaresBobBetweenTheirHeightsKeepingXAndZ()
	{
		Boot(0);
		// low starts above and high below any height the square reaches, so 120 frames, or 2 s at
		// 60 a second, record its full range of 1 to 4.
		float low = 9, high = 0;
		for (int frame = 0; frame < 120; frame++)
		{
			Run("frames 1");
			var p = GameObject.Find("Square2").transform.position;
			Assert.Equal((3f, 0f), (p.x, p.z));
			(low, high) = (System.Math.Min(low, p.y), System.Math.Max(high, p.y));
		}
		Assert.Equal((1f, 4f), (low, high));
	}
}
