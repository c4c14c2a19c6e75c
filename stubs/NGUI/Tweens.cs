// Stand-in for the NGUI 3 tweens (UITweener, TweenPosition, TweenScale, TweenAlpha, TweenRotation) and EventDelegate.
// A tween plays once, linearly, while it is enabled: after delay seconds its factor runs from 0 to 1 (or back) over
// duration seconds of RealTime (or Time when ignoreTimeScale is false); at the end it disables itself and calls
// onFinished, then eventReceiver.SendMessage(callWhenFinished).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// EventDelegate calls its named method through reflection with no arguments, so unlike NGUI's
/// EventDelegate it has no parameter list, and a target method that takes arguments throws when the
/// tween finishes.
/// </summary>
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (target)
			target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, null);
	}
}

public abstract class UITweener : MonoBehaviour
{
	public float delay = 0f;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public GameObject eventReceiver;
	public string callWhenFinished;

	bool mStarted = false;
	float mWait = 0f;
	float mFactor = 0f;
	int mDirection = 1;

	void Update()
	{
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mWait = delay;
		}
		if (mWait > 0f)
		{
			mWait -= delta;
			return;
		}
		mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
		// A factor still at 0 also counts as done, whereas NGUI finishes a forward tween only once
		// its factor passes 1, so here a forward step that adds nothing (zero delta) ends the
		// tween at once.
		bool done = mFactor >= 1f || mFactor <= 0f;
		mFactor = Mathf.Clamp(mFactor, 0f, 1f);
		OnUpdate(mFactor);
		if (done)
		{
			enabled = false;
			foreach (EventDelegate del in onFinished.ToArray())
				del.Execute();
			if (eventReceiver && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished);
		}
	}

	protected abstract void OnUpdate(float factor);

	public void AddOnFinished(EventDelegate del)
	{
		if (!onFinished.Exists(d => d.target == del.target && d.methodName == del.methodName))
			onFinished.Add(del);
	}

	public void Play()
	{
		mDirection = 1;
		enabled = true;
	}

	public void Toggle()
	{
		mDirection = mFactor > 0f ? -mDirection : 1;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0 ? 1f : 0f;
		OnUpdate(mFactor);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect)
			rect.alpha = Mathf.Lerp(from, to, factor);
	}
}
