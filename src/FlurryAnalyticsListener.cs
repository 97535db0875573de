/*
 * Awake hands this object and a flag shared by every instance to the analytics agent, then fetches
 * its instance.
 */
using UnityEngine;

public class FlurryAnalyticsListener : MonoBehaviour
{
	private static bool _instanceFound = false;
	
	
	void Awake()
	{
		FlurryAnalyticsAgent.RetainGameObject(ref _instanceFound, gameObject, null);
		FlurryAnalytics.Instance();
	}
}
