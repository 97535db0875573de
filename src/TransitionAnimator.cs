/*
 * Moves, rotates and scales a target between two saved poses during stage transitions. Awake saves
 * the end pose from the target and the start pose from this object, then snaps the target to the
 * start. In events animate start to end, out events swap the poses and animate back, and Update
 * applies poses only inside the scheduled window.
 */
using UnityEngine;

public class TransitionAnimator : MonoBehaviour {
	
	#region inspector properties
	public Transform mainObj;
	public MathFxType	interpolationType			= MathFxType.Lerp;
	public float		transDurationPercent		= 1.0f;
	#endregion
	
	#region private properties
	/// <summary>
	/// Static, so all animators share one holder, made by the first Awake that finds none.
	/// </summary>
	private static Transform	objHolder;
	private Transform			startObj;
	private Transform			endObj;
	private tk2dSprite			spriteObj;

	public bool					disableTransOut;
	public float				startOffsetPercent;
	public float				startTime;
	public float				endTime;
	public float				ratio;
	private bool				targetsReversed;
	#endregion
	
	#region MonoBehaviour methods
	void Awake () {
		initObjHolder();
		initStartObj();
		initEndObj();
		initTk2dObj();

		transform.parent = objHolder;
		
		transitionMainObj();
	}
	void OnEnable(){
		EventManager.StageTransIn 	+= initTransIn;
		EventManager.StageTransOut 	+= initTransOut;
	}
	void OnDisable(){
		EventManager.StageTransIn 	-= initTransIn;
		EventManager.StageTransOut 	-= initTransOut;
	}
	#endregion
	
	#region private methods
	void initObjHolder(){
		if(objHolder == null){
			objHolder			= (new GameObject("Transition Animation Pointers")).transform;
		}
	}
	void initStartObj(){
		startObj	= cloneSourceObj(transform);
		startObj.name	= "startObj:"+mainObj.name;
		startObj.parent = objHolder;
		scaleStartObjScaleToMainObj();
	}
	void initEndObj(){
		endObj	= cloneSourceObj(mainObj);
		endObj.name		= "endObj:"+mainObj.name;
		endObj.parent	= objHolder;
	}
	void initTk2dObj(){
		spriteObj	= mainObj.GetComponent<tk2dSprite>();
	}
	Transform cloneSourceObj(Transform sourceObj){
		Transform clonedObj				= new GameObject().transform;
		clonedObj.position				= sourceObj.position;
		clonedObj.rotation				= sourceObj.rotation;
		clonedObj.localScale			= sourceObj.localScale;
		return clonedObj;
	}	
	/// <summary>
	/// Start scale is this object's scale times the target's, per axis: (2,2,1) and (3,3,1) give
	/// (6,6,1).
	/// </summary>
	void scaleStartObjScaleToMainObj(){
		Vector3 startObjLocalScale		= transform.localScale;
		startObjLocalScale.Scale(mainObj.localScale);
		startObj.localScale				= startObjLocalScale;
	}
	public void initTransIn(){
		float transitionTime			= Stage.i.TransInTime * transDurationPercent;
		
		// An earlier out transition swapped the pointers; the in transition runs toward the end
		// pointer again.
		if(targetsReversed)
			reverseTargets();
		// Example: TransInTime 2, percent 0.5 and offset 0.5 give a window from now+0.5 to now+1.
		startTime						= C.time + startOffsetPercent * transitionTime;
		endTime							= C.time + transitionTime;
	}
	public void initTransOut(){
		if(!disableTransOut){
			// The current pose is applied before the swap; afterwards ratio 0 means the former end
			// pose, so the animation heads back to the start.
			transitionMainObj();
			reverseTargets();
			
			float transitionTime		= Stage.i.TransOutTime * transDurationPercent;
			
			// With TransOutTime 2, percent 1 and offset 0.5, endTime is now+2 and startTime is
			// now-1, so the first frame is already a third of the way.
			endTime						= C.time + Stage.i.TransOutTime;
			startTime					= endTime - (transitionTime + startOffsetPercent * transitionTime);
		}
	}
	void reverseTargets(){
		Transform tmpObj				= startObj;
		startObj						= endObj;
		endObj							= tmpObj;
		targetsReversed					= !targetsReversed;
	}
	void Update () {
		if(timeInTransitionRange()){
			
			calculateTransRatio();
			transitionMainObj();
		}
	}
	bool timeInTransitionRange(){
		// The extra deltaTime lets one frame past endTime run, where the ratio clamps to 1 and the
		// final pose is reached.
		return startTime <= C.time && C.time <= endTime + C.deltaTime;
	}
	void calculateTransRatio(){	
		// A zero-length window jumps to the end pose instead of dividing by zero.
		if(endTime - startTime == 0){
			ratio					= 1;
			return;
		}
		
		ratio						= 1 - (endTime - C.time)/(endTime - startTime);
		ratio						= Mathf.Clamp01(ratio);
		
		if(interpolationType != MathFxType.Lerp)
				ratio				= Mathfx.MathfxInterp(interpolationType, 0, 1, ratio);
	}
	void transitionMainObj(){
		// Once the target is destroyed, both pose holders and this animator are removed.
		if(!mainObj){
			Destroy(startObj.gameObject);
			Destroy(endObj.gameObject);
			Destroy(gameObject);
			return;
		}
		transitionPosition();
		transitionRotation();
		transitionScale();
	}
	void transitionPosition(){
		Vector3 lerpPos				= Vector3.Lerp(startObj.position, endObj.position, ratio);
		mainObj.position			= lerpPos;
	}
	void transitionRotation(){
		Quaternion lerpRotation		= Quaternion.Lerp (startObj.rotation, endObj.rotation, ratio);
		mainObj.rotation			= lerpRotation;
	}
	void transitionScale(){
		// Scale goes to the tk2d sprite when present, otherwise to the transform.
		if(startObj.localScale != endObj.localScale){
			Vector3 lerpScale				= Vector3.Lerp (startObj.localScale, endObj.localScale, ratio);
			if(spriteObj != null)
				spriteObj.scale				= lerpScale;
			else
				mainObj.localScale			= lerpScale;
		}
	}
	#endregion

	#region helper methods
	void OnDrawGizmos(){
		Gizmos.DrawIcon(transform.position, "start.png");
	}
	#endregion
}
