using UnityEngine;

/// <summary>
/// A star that a drawing character collects at the current sim time. Cutting that character's
/// path back before that time puts the star back.
/// </summary>
public class StarCollectable : MonoBehaviour {
	private Transform	collector;
	private float		collectTime;

	#region MonoBehaviour methods
	void OnEnable(){
		EventManager.DeleteEventsOf		+= PutBack;
	}
	void OnDisable(){
		EventManager.DeleteEventsOf		-= PutBack;
	}
	#endregion

	#region public methods
	public void Collect(GamePlayer player){
		if(collector != null)
			return;
		collector				= player.transform;
		collectTime				= C.simTime;
		StarParker.i.StarsParked++;
		C.DisableAllChildRenderers(transform);
	}
	#endregion

	#region observer methods
	void PutBack(float time, Transform owner){
		if(collector == null || owner != collector || time >= collectTime)
			return;
		collector				= null;
		StarParker.i.StarsParked--;
		C.EnableAllChildRenderers(transform);
	}
	#endregion
}
