// Stand-in for DOTween (DG.Tweening): tweens, sequences, punches and the shortcuts the game calls, advanced once a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
	public delegate void TweenCallback();

	/// <summary>
	/// This stub defines only a few of DOTween's ease types.
	/// </summary>
	public enum Ease { Linear, OutQuad, OutSine, OutBack, OutElastic, OutBounce, InOutBounce }

	public class Tween {
		internal float duration, elapsed;
		internal bool started, complete, killed, unscaled;
		internal Sequence parent;
		internal object target;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;

		internal Tween(float duration) {
			this.duration = duration;
			DOTween.tweens.Add(this);
		}

		public bool IsPlaying() => !complete && !killed;

		// A tween nested in a sequence is driven by it: killing it alone does nothing.
		public void Kill(bool complete = false) { if (parent == null) killed = true; }

		internal virtual void Goto(float time) {
			elapsed = Math.Min(time, duration);
			if (time >= duration) { complete = true; onComplete?.Invoke(); }
		}
	}

	public class Tweener : Tween {
		internal Action begin;
		internal Action<float> apply;

		internal Tweener(float duration) : base(duration) { }

		internal override void Goto(float time) {
			if (!started) { started = true; begin(); }
			apply(Eased(duration > 0 ? Math.Min(time / duration, 1) : 1));
			base.Goto(time);
		}

		float Eased(float p) {
			switch (ease) {
				case Ease.Linear: return p;
				case Ease.OutSine: return Mathf.Sin(p * Mathf.PI / 2);
				case Ease.OutBack: return 1 + 2.70158f * MathF.Pow(p - 1, 3) + 1.70158f * MathF.Pow(p - 1, 2);
				case Ease.OutElastic: return p <= 0 || p >= 1 ? p : MathF.Pow(2, -10 * p) * Mathf.Sin((p * 10 - 0.75f) * 2 * Mathf.PI / 3) + 1;
				case Ease.OutBounce: return Bounce(p);
				case Ease.InOutBounce: return p < 0.5f ? (1 - Bounce(1 - 2 * p)) / 2 : (1 + Bounce(2 * p - 1)) / 2;
				default: return 1 - (1 - p) * (1 - p);
			}
		}

		static float Bounce(float p) {
			const float n = 7.5625f, d = 2.75f;
			if (p < 1 / d) return n * p * p;
			if (p < 2 / d) return n * (p -= 1.5f / d) * p + 0.75f;
			if (p < 2.5f / d) return n * (p -= 2.25f / d) * p + 0.9375f;
			return n * (p -= 2.625f / d) * p + 0.984375f;
		}
	}

	public class Sequence : Tween {
		class Item { public float at; public Tween tween; public TweenCallback callback; public bool done; }
		readonly List<Item> items = new List<Item>();
		float lastStart;

		internal Sequence() : base(0) { ease = Ease.Linear; }

		Sequence Add(float at, Tween tween, TweenCallback callback) {
			if (tween != null) { tween.parent = this; DOTween.tweens.Remove(tween); }
			items.Add(new Item { at = at, tween = tween, callback = callback });
			duration = Math.Max(duration, at + (tween?.duration ?? 0));
			return this;
		}

		public Sequence Append(Tween t) { lastStart = duration; return Add(duration, t, null); }
		public Sequence Join(Tween t) => Add(lastStart, t, null);
		public Sequence AppendInterval(float interval) { lastStart = duration; duration += interval; return this; }
		public Sequence AppendCallback(TweenCallback callback) => Add(duration, null, callback);

		internal override void Goto(float time) {
			started = true;
			foreach (Item item in items.ToArray()) {
				if (time < item.at || item.done) continue;
				if (item.tween != null) item.tween.Goto(time - item.at);
				else item.callback();
				item.done = item.tween == null || item.tween.complete;
			}
			base.Goto(time);
		}
	}

	public static class DOTween {
		internal static readonly List<Tween> tweens = new List<Tween>();

		public static Sequence Sequence() => new Sequence();

		static Tweener Make<T>(Func<T> getter, Action<T> setter, Func<T, float, T> at, float duration) {
			T start = default;
			return new Tweener(duration) { begin = () => start = getter(), apply = p => setter(at(start, p)) };
		}

		public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
			Make(getter, setter, (a, p) => a + (endValue - a) * p, duration);
		public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) =>
			Make(getter, setter, (a, p) => a + (endValue - a) * p, duration);
		public static Tweener To(Func<Color> getter, Action<Color> setter, Color endValue, float duration) =>
			Make(getter, setter, (a, p) => Color.LerpUnclamped(a, endValue, p), duration);

		// Swings around the start value, vibrato times, and settles back on it.
		public static Tweener Punch(Func<Vector3> getter, Action<Vector3> setter, Vector3 direction, float duration, int vibrato = 10, float elasticity = 1) {
			Tweener t = Make(getter, setter, (a, p) => {
				float swing = Mathf.Sin(p * Mathf.PI * vibrato) * (1 - p);
				return a + direction * (swing < 0 ? swing * elasticity : swing);
			}, duration);
			t.ease = Ease.Linear;
			return t;
		}

		public static List<Tween> TweensByTarget(object target) {
			List<Tween> found = tweens.Where(t => t.target == target && t.IsPlaying()).ToList();
			return found.Count > 0 ? found : null;
		}

		/// <summary>
		/// In this stub KillAll only empties the list, so a tween still held elsewhere is not
		/// marked killed and keeps reporting IsPlaying. In DOTween, KillAll kills every tween, and
		/// IsPlaying then returns false.
		/// </summary>
		public static void KillAll() { tweens.Clear(); }

		internal static void Tick() {
			foreach (Tween t in tweens.ToArray()) {
				if (t.IsPlaying()) t.Goto(t.elapsed + (t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime));
			}
			tweens.RemoveAll(t => !t.IsPlaying());
		}
	}

	public static class TweenSettingsExtensions {
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
		public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class ShortcutExtensions {
		static Tweener On(object target, Tweener t) { t.target = target; return t; }
		public static void DOKill(this Component target) { DOTween.TweensByTarget(target)?.ForEach(t => t.Kill()); }

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
			On(t, DOTween.To(() => t.localScale, x => t.localScale = x, endValue, duration));
		public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(Vector3.one * endValue, duration);
		public static Tweener DOScaleX(this Transform t, float endValue, float duration) =>
			On(t, DOTween.To(() => t.localScale.x, x => t.localScale = new Vector3(x, t.localScale.y, t.localScale.z), endValue, duration));
		public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
			On(t, DOTween.To(() => t.localScale.y, y => t.localScale = new Vector3(t.localScale.x, y, t.localScale.z), endValue, duration));
		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
			On(t, DOTween.To(() => t.localPosition, x => t.localPosition = x, endValue, duration));
		public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
			On(t, DOTween.To(() => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), endValue, duration));
		public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
			On(t, DOTween.Punch(() => t.localScale, x => t.localScale = x, punch, duration, vibrato, elasticity));
		public static Tweener DOFade(this Image image, float endValue, float duration) =>
			On(image, DOTween.To(() => image.color.a, a => image.color = new Color(image.color.r, image.color.g, image.color.b, a), endValue, duration));
	}
}
