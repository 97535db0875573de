using UnityEngine;

/// <summary>
/// Shows this object's renderer for a while and hides it again once that time has passed.
/// </summary>
public class AutoHider : MonoBehaviour {
	private float hideTime;

	#region MonoBehaviour methods
	void Update () {
		if(renderer.enabled && C.time > hideTime)
			renderer.enabled	= false;
	}
	#endregion

	#region public methods
	public void Show(float duration){
		renderer.enabled		= true;
		hideTime				= C.time + duration;
	}
	#endregion
}
