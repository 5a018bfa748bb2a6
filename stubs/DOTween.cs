// Replacement for DOTween (DG.Tweening), which no registry serves: the tweens src/ starts, really
// tweened each frame on the engine stand-in's scaled time. A tween whose target is destroyed ends.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Linear, InSine, OutSine, InCubic, OutCubic, OutQuad }

	public enum RotateMode { WorldAxisAdd }

	public enum LogBehaviour { ErrorsOnly }

	public interface IDOTweenInit
	{
		IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
	}

	public abstract class Tween
	{
		internal Transform target;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal bool paused;

		internal virtual bool dead => target is not null && !target;

		/// <summary>Moves on by dt seconds; true once at the end.</summary>
		internal abstract bool Advance(double dt);
	}

	public sealed class Tweener : Tween
	{
		readonly double duration;
		readonly Func<Action<float>> begin;
		Action<float> apply;
		double elapsed;

		/// <summary><paramref name="begin"/> runs at the tween's first step, takes the start value and gives the setter.</summary>
		internal Tweener(Transform target, float duration, Func<Action<float>> begin)
		{
			this.target = target;
			this.duration = duration;
			this.begin = begin;
		}

		internal override bool Advance(double dt)
		{
			apply ??= begin();
			elapsed += dt;
			double t = duration > 0 ? Math.Min(elapsed / duration, 1) : 1;
			apply(t >= 1 ? 1f : (float)Eased(t));
			return t >= 1;
		}

		double Eased(double t) => ease switch
		{
			Ease.Linear => t,
			Ease.InSine => 1 - Math.Cos(t * Math.PI / 2),
			Ease.OutSine => Math.Sin(t * Math.PI / 2),
			Ease.InCubic => t * t * t,
			Ease.OutCubic => 1 - Math.Pow(1 - t, 3),
			_ => 1 - (1 - t) * (1 - t),
		};
	}

	public sealed class Sequence : Tween
	{
		readonly Queue<Tween> steps = new Queue<Tween>();

		internal override bool dead => steps.Count > 0 && steps.Peek().dead;

		public Sequence Append(Tween tween)
		{
			DOTween.tweens.Remove(tween);
			steps.Enqueue(tween);
			return this;
		}

		/// <summary>
		/// Play only returns the sequence and leaves paused as it is, whereas DOTween's Play
		/// resumes a paused tween.
		/// </summary>
		public Sequence Play() => this;

		/// <summary>Each step takes its start value when the one before it ends.</summary>
		internal override bool Advance(double dt)
		{
			// A sequence's own ease is never read here, whereas DOTween applies a sequence's ease
			// across its whole timeline.
			for (; steps.Count > 0; dt = 0)
			{
				if (!steps.Peek().Advance(dt)) return false;
				steps.Dequeue();
			}
			return true;
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> tweens = new List<Tween>();

		sealed class Settings : IDOTweenInit
		{
			public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) => this;
		}

		/// <summary>
		/// Init ignores its three arguments and SetCapacity ignores both sizes; in DOTween these
		/// set recycling, safe mode, logging and pool sizes.
		/// </summary>
		public static IDOTweenInit Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) => new Settings();

		public static Sequence Sequence() => Add(new Sequence());

		/// <summary>Kills every tween, with no callbacks.</summary>
		public static void Clear() => tweens.Clear();

		internal static T Add<T>(T tween) where T : Tween
		{
			tweens.Add(tween);
			return tween;
		}

		internal static void Step(float dt)
		{
			foreach (var tween in tweens.ToArray())
			{
				if (!tweens.Contains(tween) || tween.paused) continue;
				if (tween.dead) { tweens.Remove(tween); continue; }
				if (!tween.Advance(dt)) continue;
				tweens.Remove(tween);
				try { tween.onComplete?.Invoke(); }
				catch (Exception e) { Engine.Fail(e); }
			}
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T tween, Ease ease) where T : Tween { tween.ease = ease; return tween; }
		public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween { tween.onComplete = action; return tween; }
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
			To(target, duration, () => target.position, v => target.position = v, start => endValue);

		public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
			To(target, duration, () => target.position, v => target.position = new Vector3(v.x, target.position.y, target.position.z),
				start => new Vector3(endValue, start.y, start.z));

		public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
			To(target, duration, () => target.position, v => target.position = new Vector3(target.position.x, v.y, target.position.z),
				start => new Vector3(start.x, endValue, start.z));

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
			To(target, duration, () => target.localScale, v => target.localScale = v, start => endValue);

		/// <summary>WorldAxisAdd: turns by endValue about the world axes, on top of the rotation at the start.</summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode) =>
			DOTween.Add(new Tweener(target, duration, () =>
			{
				var start = target.rotation;
				return e => target.rotation = Quaternion.Euler(endValue * e) * start;
			}));

		/// <summary>Pauses the tweens of this target; returns how many.</summary>
		public static int DOPause(this Transform target)
		{
			var found = DOTween.tweens.FindAll(t => t.target == target);
			found.ForEach(t => t.paused = true);
			return found.Count;
		}

		static Tweener To(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end) =>
			DOTween.Add(new Tweener(target, duration, () =>
			{
				var a = get();
				var b = end(a);
				return e => set(e >= 1 ? b : a + (b - a) * e);
			}));
	}
}
