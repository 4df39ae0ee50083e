// Stand-in for the LeanTween plug-in: moveLocalY with its ease and delay, run by the engine's frame
// in scaled time, so a timeScale of 0 holds every tween where it is.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutCubic, easeOutBounce }

public class LTDescr {

	internal GameObject target;
	internal float from, to, time, delay, passed;
	internal bool begun;
	internal LeanTweenType ease;

	public LTDescr setEase (LeanTweenType ease) { this.ease = ease; return this; }
	public LTDescr setDelay (float delay) { this.delay = delay; return this; }
}

public static class LeanTween {

	internal static List<LTDescr> tweens = new List<LTDescr>();

	public static LTDescr moveLocalY (GameObject gameObject, float to, float time) {
		var tween = new LTDescr { target = gameObject, to = to, time = time };
		tweens.Add(tween);
		return tween;
	}

	/// <summary>Each tween starts from the y it finds when its delay ends.</summary>
	internal static void Update (float deltaTime) {
		foreach(var t in tweens.ToArray())
		{
			t.passed += deltaTime;
			if(t.passed < t.delay)
			{
				continue;
			}
			var position = t.target.transform.localPosition;
			if(!t.begun)
			{
				t.begun = true;
				t.from = position.y;
			}
			float k = Math.Min(1, (t.passed - t.delay) / t.time);
			position.y = t.from + (t.to - t.from) * Ease(t.ease, k);
			t.target.transform.localPosition = position;
			if(k >= 1)
			{
				tweens.Remove(t);
			}
		}
	}

	static float Ease (LeanTweenType ease, float k) {
		if(ease == LeanTweenType.easeOutCubic)
		{
			return 1 - (1 - k) * (1 - k) * (1 - k);
		}
		if(ease == LeanTweenType.easeOutBounce)
		{
			// Four falling arcs, each lower than the one before.
			if(k < 1 / 2.75f) return 7.5625f * k * k;
			if(k < 2 / 2.75f) { k -= 1.5f / 2.75f; return 7.5625f * k * k + 0.75f; }
			if(k < 2.5f / 2.75f) { k -= 2.25f / 2.75f; return 7.5625f * k * k + 0.9375f; }
			k -= 2.625f / 2.75f;
			return 7.5625f * k * k + 0.984375f;
		}
		return k;
	}
}
