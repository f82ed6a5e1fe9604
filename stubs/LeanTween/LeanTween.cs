// Stands in for LeanTween (LeanTween, LTDescr, LeanTweenType): tweens of position, scale, rotation or a value, run over the engine's simulated time.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
	linear,
	easeInQuad,
	easeOutCubic,
	easeOutQuint,
	easeOutElastic,
}

public static class LeanTween
{
	internal static readonly List<LTDescr> tweens = new List<LTDescr>();
	static LeanTweenRunner runner;

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		return Add(new LTDescr(gameObject, time, t => t.localPosition, (t, v) => t.localPosition = v, to));
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		return Add(new LTDescr(gameObject, time, t => new Vector3(t.localPosition.y, 0f, 0f),
			(t, v) => t.localPosition = new Vector3(t.localPosition.x, v.x, t.localPosition.z), new Vector3(to, 0f, 0f)));
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		return Add(new LTDescr(gameObject, time, t => t.localScale, (t, v) => t.localScale = v, to));
	}

	// Turns the local z angle to `to` degrees.
	public static LTDescr rotateZ(GameObject gameObject, float to, float time)
	{
		return Add(new LTDescr(gameObject, time, t => new Vector3(t.localEulerAngles.z, 0f, 0f),
			(t, v) => t.localEulerAngles = new Vector3(t.localEulerAngles.x, t.localEulerAngles.y, v.x), new Vector3(to, 0f, 0f)));
	}

	// Calls onUpdate each frame with the value going from `from` to `to`.
	public static LTDescr value(GameObject gameObject, Action<float> onUpdate, float from, float to, float time)
	{
		Vector3 start = new Vector3(from, 0f, 0f);
		return Add(new LTDescr(gameObject, time, t => start, (t, v) => onUpdate(v.x), new Vector3(to, 0f, 0f)));
	}

	// Stops every tween of the object where it stands; their callbacks are not called.
	public static void cancel(GameObject gameObject)
	{
		tweens.RemoveAll(l => l.target == gameObject);
	}

	static LTDescr Add(LTDescr tween)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("~LeanTween");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<LeanTweenRunner>();
		}
		tweens.Add(tween);
		return tween;
	}

	internal static float Ease(LeanTweenType type, float t)
	{
		switch (type)
		{
			case LeanTweenType.easeInQuad:
				return t * t;
			case LeanTweenType.easeOutCubic:
				return 1f - Mathf.Pow(1f - t, 3f);
			case LeanTweenType.easeOutQuint:
				return 1f - Mathf.Pow(1f - t, 5f);
			case LeanTweenType.easeOutElastic:
				if (t <= 0f || t >= 1f)
				{
					return t <= 0f ? 0f : 1f;
				}
				return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
			default:
				return t;
		}
	}
}

public class LTDescr
{
	internal readonly GameObject target;
	readonly float time;
	readonly Func<Transform, Vector3> read;
	readonly Action<Transform, Vector3> write;
	readonly Vector3 to;
	Vector3 from;
	bool started;
	float delay;
	float passed;
	bool backwards;
	int pingPongLoops;
	LeanTweenType ease = LeanTweenType.linear;
	Action onComplete;

	internal LTDescr(GameObject target, float time, Func<Transform, Vector3> read, Action<Transform, Vector3> write, Vector3 to)
	{
		this.target = target;
		this.time = time;
		this.read = read;
		this.write = write;
		this.to = to;
	}

	public LTDescr setEase(LeanTweenType ease)
	{
		this.ease = ease;
		return this;
	}

	public LTDescr setDelay(float delay)
	{
		this.delay = delay;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	// Goes to the end and back `loops` times.
	public LTDescr setLoopPingPong(int loops)
	{
		// A negative count here plays once with no way back, unlike LeanTween, where -1 ping-pongs
		// without end. Here n above zero gives n trips out and back.
		pingPongLoops = loops;
		return this;
	}

	// Advances by dt seconds; true when the tween has ended.
	internal bool Step(float dt)
	{
		if (target == null)
		{
			return true;
		}
		if (delay > 0f)
		{
			delay -= dt;
			if (delay > 0f)
			{
				return false;
			}
			dt = -delay;
		}
		Transform transform = target.transform;
		if (!started)
		{
			started = true;
			from = read(transform);
		}
		passed += dt;
		float ratio = time > 0f ? Mathf.Clamp01(passed / time) : 1f;
		float eased = LeanTween.Ease(ease, backwards ? 1f - ratio : ratio);
		write(transform, from + (to - from) * eased);
		if (ratio < 1f)
		{
			return false;
		}
		if (pingPongLoops > 0 && !backwards)
		{
			backwards = true;
			passed = 0f;
			return false;
		}
		if (pingPongLoops > 1)
		{
			pingPongLoops--;
			backwards = false;
			passed = 0f;
			return false;
		}
		return true;
	}

	internal void Complete()
	{
		if (onComplete != null && target != null)
		{
			onComplete();
		}
	}
}

// Runs the tweens each frame, on the engine's time.
public class LeanTweenRunner : MonoBehaviour
{
	void Update()
	{
		foreach (LTDescr tween in LeanTween.tweens.ToArray())
		{
			if (!LeanTween.tweens.Contains(tween))
			{
				continue;
			}
			if (tween.Step(Time.deltaTime))
			{
				LeanTween.tweens.Remove(tween);
				tween.Complete();
			}
		}
	}
}
