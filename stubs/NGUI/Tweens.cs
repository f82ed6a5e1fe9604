// Part of the NGUI replacement: UITweener and the tweens (stock and this game's TweenLabel, TweenFillAmount, TweenColorRotation), run by Update in game time.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public bool steeperCurves = false;
	public int tweenGroup = 0;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	[HideInInspector] public GameObject eventReceiver;   // null: nobody (hidden, so the scene file leaves it null)
	public string callWhenFinished;

	bool mStarted = false;
	float mStartTime = 0f;
	float mDuration = 0f;
	float mAmountPerDelta = 1000f;
	float mFactor = 0f;

	public float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	public Direction direction { get { return amountPerDelta < 0f ? Direction.Reverse : Direction.Forward; } }

	void Start() { Update(); }

	void OnDisable() { mStarted = false; }

	void Update()
	{
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? RealTime.time : Time.time;

		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;

		mFactor += amountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;

			// The finished tweener is not set as UITweener.current while these callbacks run, as
			// NGUI does; this stub has no such field.
			EventDelegate.Execute(onFinished);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		else Sample(mFactor, false);
	}

	public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);

		if (method == Method.EaseIn)
		{
			val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
			if (steeperCurves) val *= val;
		}
		else if (method == Method.EaseOut)
		{
			val = Mathf.Sin(0.5f * Mathf.PI * val);
			if (steeperCurves)
			{
				val = 1f - val;
				val = 1f - val * val;
			}
		}
		else if (method == Method.EaseInOut)
		{
			const float pi2 = Mathf.PI * 2f;
			val = val - Mathf.Sin(val * pi2) / pi2;
			if (steeperCurves)
			{
				val = val * 2f - 1f;
				float sign = Mathf.Sign(val);
				val = 1f - Mathf.Abs(val);
				val = 1f - val * val;
				val = sign * val * 0.5f + 0.5f;
			}
		}
		else if (method == Method.BounceIn) val = 1f - Bounce(1f - val);
		else if (method == Method.BounceOut) val = Bounce(val);

		// The eased value goes straight to OnUpdate; NGUI's tweener would first map it through its
		// animationCurve, which this stub does not have.
		OnUpdate(val, isFinished);
	}

	static float Bounce(float val)
	{
		if (val < 0.363636f) return 7.5685f * val * val;
		if (val < 0.727272f) { val -= 0.545454f; return 7.5625f * val * val + 0.75f; }
		if (val < 0.90909f) { val -= 0.818181f; return 7.5625f * val * val + 0.9375f; }
		val -= 0.9545454f;
		return 7.5625f * val * val + 0.984375f;
	}

	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
		Update();
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	public void Toggle()
	{
		if (mFactor > 0f) mAmountPerDelta = -amountPerDelta;
		else mAmountPerDelta = Mathf.Abs(amountPerDelta);
		enabled = true;
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = (amountPerDelta < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
		comp.style = Style.Once;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.onFinished.Clear();
		comp.enabled = true;
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	/// <summary>
	/// Without a widget or panel, the alpha is kept only in this field; NGUI's TweenAlpha would
	/// also fade a material or a sprite renderer.
	/// </summary>
	float mAlpha = 1f;

	public float value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.alpha;
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p.alpha : mAlpha;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			UIPanel p = w == null ? GetComponent<UIPanel>() : null;
			if (w != null) w.alpha = value;
			else if (p != null) p.alpha = value;
			else mAlpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	/// <summary>
	/// Without a widget, the colour is kept only in this field; NGUI's TweenColor would also drive
	/// a light, a material or a sprite renderer.
	/// </summary>
	Color mColor = Color.white;

	public Color value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			return w != null ? w.color : mColor;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.color = value;
			else mColor = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	/// <summary>
	/// This always sets localPosition; NGUI's TweenPosition has a worldSpace option that sets the
	/// world position instead.
	/// </summary>
	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	/// <summary>
	/// This only sets localScale; NGUI's TweenScale can also ask a parent UITable to reposition
	/// after each step, through its updateTable option.
	/// </summary>
	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}
}

// This game's addition: counts a label's number from 'from' to 'to', followed by 'suffix'.
public class TweenLabel : UITweener
{
	public float from;
	public float to;
	public string suffix = "";

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null) label.text = Mathf.RoundToInt(Mathf.Lerp(from, to, factor)).ToString() + suffix;
	}
}

// This game's addition: tweens a sprite's fill amount.
public class TweenFillAmount : UITweener
{
	public float from;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null) sprite.fillAmount = Mathf.Lerp(from, to, factor);
	}
}

// This game's addition: turns a widget's colour round the hue circle once per tween, keeping its alpha.
public class TweenColorRotation : UITweener
{
	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w == null) return;
		float h = (factor % 1f) * 6f;
		float x = 1f - Mathf.Abs(h % 2f - 1f);
		Color c;
		if (h < 1f) c = new Color(1f, x, 0f);
		else if (h < 2f) c = new Color(x, 1f, 0f);
		else if (h < 3f) c = new Color(0f, 1f, x);
		else if (h < 4f) c = new Color(0f, x, 1f);
		else if (h < 5f) c = new Color(x, 0f, 1f);
		else c = new Color(1f, 0f, x);
		c.a = w.alpha;
		w.color = c;
	}
}

/// <summary>
/// This has no trigger, so it plays only when Play is called; NGUI's UIPlayTween plays itself on
/// the object's OnClick by default.
/// </summary>
public class UIPlayTween : MonoBehaviour
{
	// null: this object. (Hidden, so that the scene file leaves it null unless it names one.)
	[HideInInspector] public GameObject tweenTarget;
	public int tweenGroup = 0;
	public Direction playDirection = Direction.Forward;
	public bool resetOnPlay = false;
	public bool resetIfDisabled = false;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
	public bool includeChildren = false;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	int mActive = 0;
	Direction mDirection;
	GameObject mTarget;

	public void Play(bool forward) { Play(tweenGroup, forward); }

	// Plays the target's tweeners of the given group.
	public void Play(int group, bool forward)
	{
		mTarget = tweenTarget == null ? gameObject : tweenTarget;

		if (!mTarget.activeInHierarchy)
		{
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
			NGUITools.SetActive(mTarget, true);
		}

		UITweener[] tweens = includeChildren ? mTarget.GetComponentsInChildren<UITweener>(true) : mTarget.GetComponents<UITweener>();
		mDirection = forward ? playDirection : (Direction)(-(int)playDirection);
		mActive = 0;

		foreach (UITweener tw in tweens)
		{
			if (tw.tweenGroup != group) continue;
			++mActive;
			EventDelegate.Add(tw.onFinished, OnTweenFinished, true);

			if (mDirection == Direction.Toggle) tw.Toggle();
			else
			{
				if (resetOnPlay || (resetIfDisabled && !tw.enabled))
				{
					tw.Play(mDirection == Direction.Forward);
					tw.ResetToBeginning();
				}
				tw.Play(mDirection == Direction.Forward);
			}
		}
		if (mActive == 0) Finish();
	}

	void OnTweenFinished()
	{
		if (mActive > 0 && --mActive == 0) Finish();
	}

	void Finish()
	{
		if (disableWhenFinished != DisableCondition.DoNotDisable && (int)mDirection == (int)disableWhenFinished)
			NGUITools.SetActive(mTarget, false);
		EventDelegate.Execute(onFinished);
	}
}
