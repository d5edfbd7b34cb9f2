// Replacement for NGUI's tweens (UITweener and TweenPosition/Rotation/Scale/Color, 2.x API), written from
// the game's calls: a factor runs from 0 to 1 over the duration after the delay (scaled or unscaled
// time), once, looping or ping-ponging, forward or reverse; each step is applied to the object, and at
// the end onFinished and the eventReceiver's callWhenFinished are called.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;

	bool mStarted;
	float mStartTime;
	float mLastTime;
	float mFactor;
	float mDirection = 1f;

	float amountPerDelta { get { return duration > 0f ? 1f / duration : 1000f; } }

	float Now { get { return ignoreTimeScale ? Time.realtimeSinceStartup : Time.time; } }

	void Start() { Update(); }

	void Update()
	{
		float now = Now;
		if(!mStarted)
		{
			mStarted = true;
			mStartTime = now + delay;
			mLastTime = now;
			return;
		}
		float delta = now - mLastTime;
		mLastTime = now;
		if(now < mStartTime)
			return;
		mFactor += amountPerDelta * mDirection * delta;
		if(style == Style.Loop)
		{
			if(mFactor > 1f)
				mFactor -= Mathf.Floor(mFactor);
		}
		else if(style == Style.PingPong)
		{
			if(mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mDirection = -mDirection;
			}
			else if(mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mDirection = -mDirection;
			}
		}
		if(style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			if(onFinished != null)
				onFinished(this);
			if(eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		else
			Sample(mFactor, false);
	}

	/// <summary>Applies the tween at this factor (the method's curve on the way).</summary>
	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if(method == Method.EaseIn)
			val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
		else if(method == Method.EaseOut)
			val = Mathf.Sin(0.5f * Mathf.PI * val);
		else if(method == Method.EaseInOut)
			val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
		OnUpdate(val, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	/// <summary>Back to the start of the current direction, to run again after its delay.</summary>
	public void Reset()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	/// <summary>Plays back towards the start if it has moved, else forward.</summary>
	public void Toggle()
	{
		mDirection = mFactor > 0f ? -1f : 1f;
		enabled = true;
	}

	/// <summary>Starts a tween of this kind on the object from where it is.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.style = Style.Once;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.onFinished = null;
		comp.enabled = true;
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localPosition = from * (1f - factor) + to * factor; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		if(duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localRotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
	}

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = go.transform.localRotation.eulerAngles;
		comp.to = rot.eulerAngles;
		if(duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = from * (1f - factor) + to * factor; }
}

/// <summary>Tweens the colour of the object's widget, else its light, else its renderer's material.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		Color c = Color.Lerp(from, to, factor);
		UIWidget w = GetComponent<UIWidget>();
		if(w != null)
			w.color = c;
		else if(light != null)
			light.color = c;
		else if(renderer != null)
			renderer.material.color = c;
	}
}
