// Stand-in for the Flurry analytics agent: it keeps its first listener object across scene loads.
using System;
using UnityEngine;

public static class FlurryAnalyticsAgent
{
	/// The first call keeps go across loads and sets the flag; later calls destroy their object.
	public static void RetainGameObject(ref bool instanceFound, GameObject go, Action onRetained)
	{
		if (instanceFound) { UnityEngine.Object.Destroy(go); return; }
		instanceFound = true;
		UnityEngine.Object.DontDestroyOnLoad(go);
		if (onRetained != null) onRetained();
	}
}

public class FlurryAnalytics
{
	static FlurryAnalytics instance;
	public static FlurryAnalytics Instance() { if (instance == null) instance = new FlurryAnalytics(); return instance; }
}
