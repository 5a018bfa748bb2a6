/*
 * Builds every scene in code. Register fills Engine.scenes so that a scene's position in that list
 * is its build index: the menu at 0, then one builder per level, each a closure over its own level
 * number. The builders make objects with Make, add components with Add and set public fields in
 * Add's callback. UI buttons get a ButtonTarget, which Program's click command follows. Level
 * picks a level's pieces from ModeOf, such as a second ball, a moving platform or a countdown
 * text.
 */
using System;
using EZCameraShake;
using OldMoatGames;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A UI button as the scene wires it: a click calls a public method of its target.</summary>
public class ButtonTarget : MonoBehaviour
{
	/// <summary>
	/// When this is set, Program.Click searches only this object's methods; when it is null, Click
	/// searches the button object's own components.
	/// </summary>
	public MonoBehaviour target;
}

/// <summary>
/// The scenes in build order, made the way the editor loads them: objects created and their fields
/// set as the inspector would, before any Awake. Scene 0 is the menu; levels 1 to 25 come from one
/// builder that cycles through the modes.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// This is also the build index of the last level, since the menu takes index 0, and only that
	/// level gets IsLastLevel.
	/// </summary>
	public const int LastLevel = 25;
	public const string AppId = "com.example.bouncetap";
	/// <summary>
	/// These are the ball's jump values on every level and the hit range given to each
	/// HitController.
	/// </summary>
	public const float JumpHeight = 5, DownHeight = 1, JumpTime = 0.5f, HitMin = 0, HitMax = 2;

	/// <summary>
	/// The order is the cycle that ModeOf walks, so moving a member changes which levels get which
	/// mode.
	/// </summary>
	public enum Mode { Plain, TwoBalls, RotateTwoSided, RotateOneDirection, Horizontal, Vertical, CountDown, Deform, Reverse }

	/// <summary>
	/// Levels start at 1: level 1 is Plain, 9 is Reverse, 10 is Plain again, and 25, with 24 % 9 =
	/// 6, is CountDown.
	/// </summary>
	public static Mode ModeOf(int level) => (Mode)((level - 1) % 9);

	public static void Register()
	{
		Application.identifier = AppId;
		// Clearing first keeps a second call from appending another set of scenes after the first.
		Engine.scenes.Clear();
		Engine.scenes.Add(("Menu", Menu));
		for (int i = 1; i <= LastLevel; i++)
		{
			// The copy gives each lambda its own level. The for variable i is a single variable
			// for the whole loop, so capturing it would make every builder see 26 once the loop
			// ends.
			int level = i;
			Engine.scenes.Add(("Level" + level, () => Level(level)));
		}
	}

	static GameObject Make(string name, Transform parent = null, bool active = true, float x = 0, float y = 0)
	{
		var o = new GameObject(name);
		o.transform.parent = parent;
		o.transform.position = new Vector3(x, y, 0);
		o.SetActive(active);
		return o;
	}

	/// <summary>
	/// set runs on the new component before it is returned, so a caller can configure the component
	/// and keep it in one expression.
	/// </summary>
	static T Add<T>(GameObject o, Action<T> set = null) where T : Component, new()
	{
		var c = o.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	static Text Label(string name, Transform parent, bool active = true) => Add<Text>(Make(name, parent, active));

	static void Button(GameObject o, MonoBehaviour target) => Add<ButtonTarget>(o, b => b.target = target);

	static Material Material(string name, float value)
	{
		var m = new Material();
		m.SetFloat(name, value);
		return m;
	}

	static void Menu()
	{
		Button(Make("LeaderboardButton"), Add<PlayGameManagerment>(Make("PlayGameManager")));

		Add<gameController>(Make("PracticeController"), g => g.isPlay = true);
		// Both squares' bounce components share this one inactive miss text.
		var missText = Make("MissText", null, false);
		var squares = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			// Square i sits at x = 3i, 2 units above its shadow: (0, 2.5) over (0, 0.5), then (3,
			// 2.5) over (3, 0.5). The lambdas below run inside Add in this same pass, so they read
			// the current i, giving jump time 0.5 to the first square and 0.75 to the second.
			var shadow = Make("Shadow" + (i + 1), null, true, i * 3, 0.5f);
			squares[i] = Make("Square" + (i + 1), null, true, i * 3, 2.5f);
			Add<SquareControl>(squares[i], s => { s.JumpHeight = 4; s.DownHeight = 1; s.JumpTime = 0.5f + i * 0.25f; });
			Add<bounce>(squares[i], b => { b.shadow = shadow; b.reach = 1; b.MissText = missText; });
		}
		Add<tapControl>(Make("TapControl"), t => t.bounce_save_list = squares);

		var motion = Add<MeshRenderer>(Make("MotionVectors"), r => r.sharedMaterial = Material("_MotionAmount", 0));
		var wheel = Make("Wheel");
		Add<Rigidbody>(wheel);
		Add<ExampleWheelController>(wheel, w => { w.acceleration = 2; w.motionVectorRenderer = motion; });

		var mover = Make("Mover");
		Add<SuperSimpleMovement>(mover);
		var particles = Make("LivingParticles");
		Add<ParticleSystemRenderer>(particles, r => r.sharedMaterial = new Material());
		Add<LivingParticleController>(particles, p => p.affector = mover.transform);
		var array = Make("LivingParticleArray");
		Add<ParticleSystemRenderer>(array, r => r.sharedMaterial = new Material());
		// Two transforms affect the particle array: the mover and the first square.
		Add<LivingParticleArrayController>(array, p => p.affectors = new[] { mover.transform, squares[0].transform });

		Add<SingleInstanceTest>(Make("SingleInstance"));
		Add<Test>(Make("Tester"));
	}

	static void Level(int level)
	{
		var mode = ModeOf(level);
		var ui = Make("Canvas").transform;
		Add<CameraShaker>(Make("Main Camera", null, true, 0, 5));
		var game = Add<GameController>(Make("GameController"));
		game.IsLastLevel = level == LastLevel;
		game.ScoreText = Label("ScoreText", ui);
		game.BestScoreText = Label("BestScoreText", ui);
		game.MissImage_On = new Sprite("life_on");
		game.MissImage_Off = new Sprite("life_off");
		var lives = Make("Lives", ui).transform;
		// Slots 0 to 2 hold the life images and slots 3 to 5 hold their effects. So pass i = 1
		// fills MissItem_1 at items[1] and MissItem_1_Effect at items[4].
		var items = new GameObject[6];
		for (int i = 0; i < 3; i++)
		{
			items[i] = Add<Image>(Make("MissItem_" + i, lives), im => im.sprite = game.MissImage_On).gameObject;
			items[i + 3] = Make("MissItem_" + i + "_Effect", lives, false);
		}
		(game.MissItem_0, game.MissItem_1, game.MissItem_2) = (items[0], items[1], items[2]);
		(game.MissItem_0_Effect, game.MissItem_1_Effect, game.MissItem_2_Effect) = (items[3], items[4], items[5]);
		Make("infinte", ui);
		var skip = Make("skipButton", ui);
		Add<skipControl>(skip);
		Button(skip, game);
		// The progress bar starts empty, with fill 0.
		game.LevelProgressBar = Add<Image>(Make("LevelProgressBar", ui), im => im.fillAmount = 0).gameObject;
		game.LevelProgressBarNext = Make("LevelProgressBarNext", ui, false);
		game.GamerFinishUI = Make("GamerFinishUI", ui, false);
		game.ResultItem = Add<Image>(Make("ResultItem", game.GamerFinishUI.transform)).gameObject;
		(game.ResultNice, game.ResultGreat, game.ResultPerfect) = (new Sprite("Nice"), new Sprite("Great"), new Sprite("Perfect"));
		game.GamerOverUI = Make("GamerOverUI", ui, false);
		game.BestScore_over = Label("BestScore_over", game.GamerOverUI.transform);
		game.Score_over = Label("Score_over", game.GamerOverUI.transform);
		Button(Make("RestartButton", game.GamerOverUI.transform), game);
		game.Panel_LevelFinish = Make("Panel_LevelFinish", ui, false);
		Button(Make("RandomButton", game.Panel_LevelFinish.transform), game);

		var promo = Make("PromoPanel", ui);
		var promoController = Add<PromoAppController>(promo, p => p.myAndroidID = AppId);
		var gif = Make("GIF", promo.transform);
		Add<AnimatedGifPlayer>(gif);
		Add<RawImage>(gif, r => r.enabled = false);
		var item = Make("Item", promo.transform, false);
		Button(item, promoController);
		Label("Text_Title", item.transform);
		Button(Make("PromoClose", item.transform), promoController);
		Make("ADLogo", promo.transform, false);

		// Only levels 15 and 25 get the rating panel, and its five stars start closed.
		if (level == 15 || level == 25)
		{
			var rate = Add<RateController>(Make("RateController", ui));
			rate.BG = Make("RateBG", rate.transform);
			rate.Item = Make("RateItem", rate.transform);
			Button(rate.Item, rate);
			(rate.RateStarClose, rate.RateStarOpen) = (new Sprite("star_close"), new Sprite("star_open"));
			var stars = new Image[5];
			for (int i = 0; i < 5; i++) stars[i] = Add<Image>(Make("RateStar" + (i + 1), rate.Item.transform), im => im.sprite = rate.RateStarClose);
			(rate.RateStar1, rate.RateStar2, rate.RateStar3, rate.RateStar4, rate.RateStar5) = (stars[0], stars[1], stars[2], stars[3], stars[4]);
		}

		var floor = Make("Floor");
		Add<MeshRenderer>(floor, r => r.sharedMaterial = Material("_MKGlowPower", 0));
		Add<GlowController>(floor);
		// Only level 1 shows the finger tip, with its Animator off; the same level test sets
		// IsTips on each HitController below.
		if (level == 1)
		{
			var tips = Make("FingerTips");
			Add<SpriteRenderer>(tips, s => s.sprite = new Sprite("finger_normal"));
			Add<Animator>(tips, a => a.enabled = false);
		}
		HoriPlatform platform = null;
		// Only Horizontal levels (5, 14 and 23) get a platform. It starts at x = -1, its LeftX,
		// and moves between -1 and 1, taking one second per leg. Its hit range is 0.5 to 1.5, so
		// PlatformCheck passes only while x is between 0.5 and 1.
		if (mode == Mode.Horizontal)
			platform = Add<HoriPlatform>(Make("HoriPlatform", null, true, -1), p => { p.RightX = 1; p.LeftX = -1; p.MoveTime = 1; p.HitMinX = 0.5f; p.HitMaxX = 1.5f; });

		// TwoBalls levels (2, 11 and 20) get two balls, at x 0 and x 2; every other level gets one
		// ball at x 0. All balls start at height 3, turned 45 degrees about y.
		game.TotalItem = mode == Mode.TwoBalls ? 2 : 1;
		for (int i = 0; i < game.TotalItem; i++)
		{
			var ball = Make("Ball" + (i + 1), null, true, i * 2, 3);
			ball.transform.rotation = Quaternion.Euler(new Vector3(0, 45, 0));
			Add<MeshRenderer>(ball);
			game.HCList.Add(Add<HitController>(ball, h =>
			{
				// Each ball gets its own hit, perfect and combo labels, made inactive under the
				// canvas.
				h.HitText = Label("HitText", ui, false).gameObject;
				h.PrefectText = Label("PrefectText", ui, false).gameObject;
				h.ComboText = Label("ComboText", ui, false).gameObject;
				(h.HitMin, h.HitMax) = (HitMin, HitMax);
				h.FloorEffects = Make("FloorEffects", null, false);
				h.BallEffects = Make("BallEffects", ball.transform, false);
				h.Shadow = Make("Shadow", null, true, i * 2);
				h.Floor = floor;
				h.IsTips = level == 1;
				h.FingerTipNormal = level == 1 ? new Sprite("finger_normal") : null;
				h.IsHori = platform != null;
				h.horiPlatform_ = platform;
				h.isRotate = mode == Mode.RotateTwoSided || mode == Mode.RotateOneDirection;
				h.isOneDirection = mode == Mode.RotateOneDirection;
				(h.RotateHitMin, h.RotateHitMax) = (30, 60);
			}));
			// Only CountDown levels (7, 16 and 25) get this text, which starts at "3" to match
			// CountTimes.
			var countDown = mode == Mode.CountDown ? Add<TextMesh>(Make("BounceCountDown"), t => t.text = "3") : null;
			Add<BallControl>(ball, b =>
			{
				(b.JumpHeight, b.DownHeight, b.JumpTime) = (JumpHeight, DownHeight, JumpTime);
				b.isVerticalPlatform = mode == Mode.Vertical;
				b.isRotate = mode == Mode.RotateTwoSided || mode == Mode.RotateOneDirection;
				b.RotateAngle = 90;
				b.IsDeform = mode == Mode.Deform;
				(b.DeformX, b.DeformY) = (0.3f, -0.3f);
				b.isCountDown = countDown != null;
				b.CountTimes = 3;
				b.BounceCountDown = countDown;
				// The reverse ball is moved by BallControl_Reverse; HitController still reaches BallControl.
				b.enabled = mode != Mode.Reverse;
			});
			// Vertical levels (6, 15 and 24) put VertiPlatform on the ball itself with the same
			// jump values. Reverse levels (9 and 18) add BallControl_Reverse, which also gets the
			// GameController.
			if (mode == Mode.Vertical)
				Add<VertiPlatform>(ball, v => (v.JumpHeight, v.DownHeight, v.JumpTime) = (JumpHeight, DownHeight, JumpTime));
			if (mode == Mode.Reverse)
				Add<BallControl_Reverse>(ball, b => { (b.JumpHeight, b.DownHeight, b.JumpTime) = (JumpHeight, DownHeight, JumpTime); b.gameController_ = game; });
		}
	}
}
