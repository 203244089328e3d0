// Stand-in for the NGUI plug-in: widgets that hold what would be drawn, the tweens the scripts
// start (moved in game time by their Update), and the helpers the scripts call.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1;
	public int depth;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget
{
	public Material material;
}

// Spins a block as it flies off; transforms here have no rotation, so it only holds its switch.
public class Spin : MonoBehaviour { }

// On a click, sends functionName with this object to target.
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick() { target.SendMessage(functionName, gameObject); }
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		return go;
	}

	public static T AddWidget<T>(GameObject go) where T : UIWidget, new()
	{
		var child = new GameObject(typeof(T).Name);
		child.transform.parent = go.transform;
		return child.AddComponent<T>();
	}

	// No audio device: the clip's name is printed instead, unless the listener is paused.
	public static void PlaySound(AudioClip clip, float volume)
	{
		if (!AudioListener.pause) Debug.Log("(sound " + clip.name + ")");
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

	// Easing is not modelled: every method moves linearly.
	public Method method;
	float duration;
	double startTime;

	// Reuses the object's tween of this kind, restarted from now.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener, new()
	{
		var tween = go.GetComponent<T>() ?? go.AddComponent<T>();
		tween.duration = duration;
		tween.startTime = Engine.Now;
		tween.enabled = true;
		return tween;
	}

	protected void Update()
	{
		float factor = duration <= 0 ? 1 : (float)Math.Min(1, (Engine.Now - startTime + 1e-6) / duration);
		Sample(factor);
		if (factor >= 1) enabled = false;
	}

	protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
	Vector3 from, to;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		var tween = Begin<TweenPosition>(go, duration);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		if (duration <= 0) tween.Update();
		return tween;
	}

	protected override void Sample(float factor) { transform.localPosition = from + (to - from) * factor; }
}

public class TweenScale : UITweener
{
	Vector3 from, to;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		var tween = Begin<TweenScale>(go, duration);
		tween.from = go.transform.localScale;
		tween.to = scale;
		return tween;
	}

	protected override void Sample(float factor) { transform.localScale = from + (to - from) * factor; }
}

public class TweenAlpha : UITweener
{
	float from, to;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		var tween = Begin<TweenAlpha>(go, duration);
		tween.from = go.GetComponent<UIWidget>().alpha;
		tween.to = alpha;
		return tween;
	}

	protected override void Sample(float factor) { GetComponent<UIWidget>().alpha = from + (to - from) * factor; }
}
