using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one world: tests play one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's scenes in a fresh persistentDataPath, with the game's static
/// promo list forgotten and the console kept to read what the game printed.
/// </summary>
public abstract class PlayTest : IDisposable
{
	protected readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected PlayTest()
	{
		Console.SetOut(log);
		ForgetPromoList();
		Scenes.Register();
	}

	/// <summary>The promo list and clicked apps are loaded again, as when the app starts anew.</summary>
	protected static void ForgetPromoList()
	{
		foreach (var name in new[] { "PAC", "ClickedApps" })
			typeof(PromoAppController).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	public virtual void Dispose() => Console.SetOut(console);

	protected static void Boot(int scene) => Engine.Boot(Directory.CreateTempSubdirectory().FullName, scene);

	/// <summary>Commands as the example reads them from standard input.</summary>
	protected static void Run(params string[] commands)
	{
		foreach (var command in commands) Program.Run(command);
	}

	protected static GameController Game => GameObject.Find("GameController").GetComponent<GameController>();
	protected static Transform Ball => GameObject.Find("Ball1").transform;
	protected static bool Shown(string name) => GameObject.Find(name) != null;
	protected static string Text(string name) => GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
	protected static string Sprite(string name) => GameObject.Find(name).GetComponent<UnityEngine.UI.Image>().sprite.name;

	/// <summary>Plays until the ball has landed <paramref name="bounces"/> times: a tap now reads it at the zone's middle.</summary>
	protected static void ToBounce(int bounces = 1)
	{
		for (int frames = 0; bounces > 0; frames++)
		{
			Assert.True(frames < 1000, "the ball does not land");
			Engine.Frame();
			if (Ball.position.y == Scenes.DownHeight && --bounces > 0) Engine.Frame();
		}
	}

	/// <summary>Plays until the ball is inside the zone, above its middle.</summary>
	protected static void IntoZone()
	{
		while (Ball.position.y > Scenes.HitMax) Engine.Frame();
	}
}
