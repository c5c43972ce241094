// Stand-in for NGUI (the interface plug-in): labels, popup lists, the alpha tween, event
// delegates that call a script's method by name, and the on-screen debug log.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

/// <summary>Setting the value runs the onChange delegates, as a choice in the list does.</summary>
public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string current = "";

	public string value
	{
		get { return current; }
		set { current = value; foreach (EventDelegate change in onChange) change.Execute(); }
	}
}

public class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style;
	public float duration = 1;
	public float factor;
	Direction direction = Direction.Forward;

	public void ResetToBeginning() { factor = direction == Direction.Reverse ? 1 : 0; }
	public void PlayForward() { direction = Direction.Forward; enabled = true; }
	public void PlayReverse() { direction = Direction.Reverse; enabled = true; }

	void Update()
	{
		factor += (int)direction * Time.deltaTime / duration;
		if (factor >= 0 && factor <= 1) return;
		if (style == Style.Once) { factor = Mathf.Clamp(factor, 0, 1); enabled = false; }
		else if (style == Style.Loop) factor -= Mathf.Floor(factor);
		else { factor = factor > 1 ? 2 - factor : -factor; direction = (Direction)(-(int)direction); }
	}
}

public class TweenAlpha : UITweener
{
	public float from = 0, to = 1;
	public float value { get { return from + (to - from) * factor; } }
}

/// <summary>A script's method, found by name (private ones too) when it runs.</summary>
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public bool Execute() { return target != null && Engine.Send(target, methodName); }
}

public static class NGUIDebug
{
	public static readonly List<string> lines = new List<string>();
	public static void Log(string text) { lines.Add(text); }
}
