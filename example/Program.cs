/*
 * Runs the game from a script on standard input. After the scenes are registered and the engine
 * boots on scene 0, Main echoes each line with "> " and hands it to Run. Run splits the line on
 * spaces and then steps frames, feeds input, calls a method on a named active object or prints the
 * state through Show. An exception from a command prints only its message, and reading goes on
 * until input ends.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using OldMoatGames;

/// <summary>
/// The host's part of the engine: loads scene 0, then plays one command a line from standard input
/// at 60 frames a second (see README).
/// </summary>
public static class Program
{
	public static void Main()
	{
		// Numbers formatted without an explicit culture, such as those Show prints, then use a dot
		// for decimals whatever the host's settings.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		Engine.Boot(Application.persistentDataPath, 0);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			try { Run(line); }
			catch (Exception e) { Console.WriteLine(e.Message); }
		}
		// The engine saves PlayerPrefs when the application quits.
		PlayerPrefs.Save();
	}

	public static void Run(string line)
	{
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// The last word counts as the number only when there are at least two words and it parses.
		// "wait 1.5" gives 1.5, while "tap" and "click Menu Open" give 0.
		float number = w.Length > 1 && float.TryParse(w[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : 0;
		switch (w[0])
		{
			// Seconds become frames at 60 a second, rounded: 1.5 gives 90 frames and 0.01 gives 1.
			case "wait": Engine.Frames((int)Math.Round(number * 60)); break;
			case "frames": Engine.Frames((int)number); break;
			case "tap": Input.Tap(); Engine.Frame(); break;
			// A name that is not a KeyCode makes Enum.Parse throw. The key stays held for all the
			// frames and is let go only after them, so "hold Space 0.5" holds it for 30 frames.
			case "hold":
				var key = Enum.Parse<KeyCode>(w[1]);
				Input.held.Add(key);
				Input.pressed.Add(key);
				Engine.Frames((int)Math.Round(number * 60));
				Input.held.Remove(key);
				break;
			case "click": Click(w[1], w[2], w.Length > 3 ? int.Parse(w[3]) : null); break;
			case "enter":
				foreach (var h in Find(w[1]).components.OfType<IPointerEnterHandler>()) h.OnPointerEnter(new PointerEventData());
				break;
			case "exit":
				foreach (var h in Find(w[1]).components.OfType<IPointerExitHandler>()) h.OnPointerExit(new PointerEventData());
				break;
			case "pause": Engine.Pause(); break;
			case "load": Engine.pendingScene = (int)number; Engine.Frames(2); break;
			case "show": Show(); break;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

	/// <summary>A button calls a public method of its target, else of a component on its own object.</summary>
	static void Click(string objectName, string methodName, int? arg)
	{
		var o = Find(objectName);
		var target = o.GetComponent<ButtonTarget>()?.target;
		// When a ButtonTarget has its target set, only that target is searched. Otherwise the
		// object's own components are searched in order, and the first one with a public method of
		// this name is the one invoked.
		foreach (var c in target != null ? new Component[] { target } : o.components.ToArray())
		{
			var method = c.GetType().GetMethod(methodName);
			if (method == null) continue;
			// An exception inside the called method arrives wrapped in TargetInvocationException,
			// and its inner exception goes to Engine.Fail instead of to Main's message line.
			try { method.Invoke(c, arg == null ? null : new object[] { arg.Value }); }
			catch (TargetInvocationException e) { Engine.Fail(e.InnerException); }
			return;
		}
		Console.WriteLine("no method " + methodName + " on " + objectName);
	}

	/// <summary>The scene, then one line per active object.</summary>
	static void Show()
	{
		Console.WriteLine($"scene {SceneManager.GetActiveScene().buildIndex} {SceneManager.GetActiveScene().name}, timeScale {Time.timeScale}");
		foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
		{
			var t = o.transform;
			var line = $"  {o.name} at {t.position} angle {t.eulerAngles.y:0.##}";
			// Comparing the printed text treats any scale that rounds to 1.00 on every axis, such
			// as 1.004, as unscaled.
			if (t.localScale.ToString() != "(1.00, 1.00, 1.00)") line += " scale " + t.localScale;
			// SpriteRenderer is tested before Renderer, its base class, so a sprite shows its
			// sprite name rather than its material. A component that matches no case adds nothing.
			foreach (var c in o.components)
				line += c switch
				{
					Text text => $" text \"{text.text}\"",
					TextMesh mesh => $" text \"{mesh.text}\" size {mesh.characterSize}",
					Image image => $" sprite {image.sprite?.name} fill {image.fillAmount:0.##}",
					SpriteRenderer sprite => $" sprite {sprite.sprite?.name}",
					Renderer renderer when renderer.shown != null => $" material {renderer.shown}",
					Animator animator => animator.enabled ? " animating" : " still",
					RawImage image => image.enabled ? " image shown" : " image hidden",
					AnimatedGifPlayer gif => gif.playing ? " playing" : " paused",
					_ => "",
				};
			Console.WriteLine(line);
		}
	}
}
