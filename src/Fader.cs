using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fades an obstacle's renderers out and back in over C.obstacleFadeDuration and switches its
/// colliders. Only alpha changes; faded out, the renderers are disabled.
/// </summary>
public class Fader : MonoBehaviour {
	private List<FadeObj>	objToFade;
	private Transform		obstacle;
	// 1 shows the original alpha, 0 none.
	private float			visibility			= 1;
	private float			targetVisibility	= 1;

	#region MonoBehaviour methods
	void Update () {
		if(visibility == targetVisibility)
			return;

		float step				= C.deltaTime / C.obstacleFadeDuration;
		if(targetVisibility > visibility)
			visibility			= Mathf.Min(visibility + step, targetVisibility);
		else
			visibility			= Mathf.Max(visibility - step, targetVisibility);

		foreach(FadeObj fo in objToFade){
			Color col			= fo.origCol;
			col.a				*= visibility;
			fo.SetColor(col);
		}
		if(visibility == 0)
			C.DisableAllChildRenderers(obstacle);
	}
	#endregion

	#region public methods
	public void initFader(Transform pObstacle){
		obstacle				= pObstacle;
		objToFade				= new List<FadeObj>();
		foreach(Renderer r in obstacle.GetComponentsInChildren<Renderer>())
			objToFade.Add(new FadeObj(r));
	}
	public void fadeRendererOff(){
		targetVisibility		= 0;
	}
	public void fadeRendererOn(){
		C.EnableAllChildRenderers(obstacle);
		targetVisibility		= 1;
	}
	public void disableColliders(){
		C.DisableAllChildColliders(obstacle);
	}
	public void enableColliders(){
		C.EnableAllChildColliders(obstacle);
	}
	#endregion
}
