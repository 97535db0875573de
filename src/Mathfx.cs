using UnityEngine;

/// <summary>
/// Easing curves. Each maps t in 0..1 to a ratio that starts at 0 and ends at 1, then lerps from
/// start to end with it.
/// </summary>
public static class Mathfx {
	#region public methods
	public static float MathfxInterp(MathFxType type, float start, float end, float t){
		switch(type){
		case MathFxType.Hermite:	return Hermite(start, end, t);
		case MathFxType.Sinerp:		return Sinerp(start, end, t);
		case MathFxType.Coserp:		return Coserp(start, end, t);
		case MathFxType.Berp:		return Berp(start, end, t);
		case MathFxType.SmoothStep:	return SmoothStep(start, end, t);
		case MathFxType.Bounce:		return Bounce(start, end, t);
		}
		return Lerp(start, end, t);
	}

	public static float Lerp(float start, float end, float t){
		return start + (end - start) * t;
	}
	/// <summary>
	/// Slow at both ends: 3t^2 - 2t^3.
	/// </summary>
	public static float Hermite(float start, float end, float t){
		return Lerp(start, end, t * t * (3 - 2 * t));
	}
	/// <summary>
	/// Eases out along a quarter sine.
	/// </summary>
	public static float Sinerp(float start, float end, float t){
		return Lerp(start, end, Mathf.Sin(t * Mathf.PI * 0.5f));
	}
	/// <summary>
	/// Eases in along a quarter cosine.
	/// </summary>
	public static float Coserp(float start, float end, float t){
		return Lerp(start, end, 1 - Mathf.Cos(t * Mathf.PI * 0.5f));
	}
	/// <summary>
	/// Overshoots the end and swings back onto it: a cosine damped by (1-t)^2.
	/// </summary>
	public static float Berp(float start, float end, float t){
		t = Mathf.Clamp01(t);
		return Lerp(start, end, 1 - Mathf.Cos(t * Mathf.PI * 2.5f) * (1 - t) * (1 - t));
	}
	/// <summary>
	/// The Hermite curve with t clamped to 0..1.
	/// </summary>
	public static float SmoothStep(float start, float end, float t){
		return Hermite(start, end, Mathf.Clamp01(t));
	}
	/// <summary>
	/// Falls onto the end and bounces three times, each bounce a parabola a quarter as high as the
	/// one before.
	/// </summary>
	public static float Bounce(float start, float end, float t){
		t = Mathf.Clamp01(t);
		const float k = 7.5625f, d = 2.75f;
		float r;
		if(t < 1 / d)			r = k * t * t;
		else if(t < 2 / d)		{ t -= 1.5f / d;	r = k * t * t + 0.75f; }
		else if(t < 2.5f / d)	{ t -= 2.25f / d;	r = k * t * t + 0.9375f; }
		else					{ t -= 2.625f / d;	r = k * t * t + 0.984375f; }
		return Lerp(start, end, r);
	}
	#endregion
}
