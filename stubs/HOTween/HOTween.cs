// Stand-in for the HOTween plug-in as DemoStart uses it: sequences of property tweens played one
// after another in game time, with start and complete callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
		public delegate void TweenCallbackWParms(TweenEvent callbackData);
	}

	public class TweenEvent
	{
		public object[] parms;
	}

	public class TweenParms
	{
		internal string propName;
		internal Vector3 endValue;
		internal Action onStart, onComplete;

		public TweenParms Prop(string propName, object endVal)
		{
			this.propName = propName;
			// Only Vector3 end values work here; HOTween itself also tweens floats, colors and
			// other types.
			endValue = (Vector3)endVal;
			return this;
		}

		public TweenParms OnStart(TweenDelegate.TweenCallbackWParms function, params object[] funcParms)
		{
			onStart = () => function(new TweenEvent { parms = funcParms });
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback function)
		{
			onComplete = () => function();
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms function, params object[] funcParms)
		{
			onComplete = () => function(new TweenEvent { parms = funcParms });
			return this;
		}
	}

	public class SequenceParms
	{
		internal Action onComplete;

		public SequenceParms OnComplete(TweenDelegate.TweenCallback function)
		{
			onComplete = () => function();
			return this;
		}
	}

	public class Tweener
	{
		readonly object target;
		readonly float duration;
		readonly TweenParms parms;
		PropertyInfo property;
		Vector3 startValue;
		float elapsed;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms;
		}

		// Moves on by dt; returns the time left over once the tween is complete, else -1.
		internal float Advance(float dt)
		{
			if (property == null)
			{
				property = target.GetType().GetProperty(parms.propName);
				startValue = (Vector3)property.GetValue(target);
				parms.onStart?.Invoke();
			}
			elapsed += dt;
			// Progress here is linear, whereas HOTween eases tweens by default.
			float factor = duration <= 0 ? 1 : Math.Min(1, (elapsed + 1e-6f) / duration);
			property.SetValue(target, startValue + (parms.endValue - startValue) * factor);
			if (factor < 1) return -1;
			parms.onComplete?.Invoke();
			return Math.Max(0, elapsed - duration);
		}
	}

	public class Sequence
	{
		readonly Queue<Tweener> tweens = new Queue<Tweener>();
		readonly SequenceParms parms;

		public Sequence() : this(new SequenceParms()) { }
		public Sequence(SequenceParms parms) { this.parms = parms; }

		public void Append(Tweener tween) { tweens.Enqueue(tween); }
		public void Play() { HOTween.playing.Add(this); }

		internal void Update(float dt)
		{
			while (tweens.Count > 0)
			{
				dt = tweens.Peek().Advance(dt);
				if (dt < 0) return;
				tweens.Dequeue();
			}
			HOTween.playing.Remove(this);
			parms.onComplete?.Invoke();
		}
	}

	public static class HOTween
	{
		internal static readonly List<Sequence> playing = new List<Sequence>();

		public static Tweener To(object target, float duration, TweenParms parms) { return new Tweener(target, duration, parms); }

		internal static void Update(float dt) { playing.ToList().ForEach(s => s.Update(dt)); }

		internal static void KillAll() { playing.Clear(); }
	}
}
