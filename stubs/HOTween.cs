// A small working replacement of the HOTween tween library, not HOTween: only what menuboost calls.
// A tween moves one property of its target over the engine's frames, driven by a hidden script.
using System;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween {
	public enum EaseType { Linear, EaseOutQuart }

	public class TweenParms {
		internal string property;
		internal Vector3 endValue;
		internal EaseType easeType;
		internal Action onComplete;

		public TweenParms Prop(string property, Vector3 endValue, bool isRelative) {
			this.property = property;
			this.endValue = endValue;
			return this;
		}

		public TweenParms Ease(EaseType easeType) {
			this.easeType = easeType;
			return this;
		}

		public TweenParms OnComplete(Action function) {
			onComplete = function;
			return this;
		}
	}

	public static class HOTween {
		public static void To(object target, float duration, TweenParms parms) {
			var tween = new GameObject("HOTween").AddComponent<Tween>();
			tween.target = target;
			tween.duration = duration;
			tween.parms = parms;
			tween.property = target.GetType().GetProperty(parms.property);
			tween.start = tween.property.GetValue(target);
		}
	}

	// A Quaternion property turned by euler angles added to its start: relative, as menuboost asks.
	class Tween : MonoBehaviour {
		internal object target, start;
		internal float duration, elapsed;
		internal TweenParms parms;
		internal PropertyInfo property;

		void Update() {
			elapsed += Time.deltaTime;
			float t = Math.Min(elapsed / duration, 1);
			float eased = parms.easeType == EaseType.EaseOutQuart ? 1 - MathF.Pow(1 - t, 4) : t;
			property.SetValue(target, (Quaternion)start * Quaternion.Euler(parms.endValue * eased));
			if (t < 1) return;
			Destroy(gameObject);
			parms.onComplete?.Invoke();
		}
	}
}
