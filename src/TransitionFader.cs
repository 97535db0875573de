/*
 * Fades every renderer under a target during stage transitions by lerping each one's colour
 * between a start and a target colour. FadeObj wraps one renderer and uses the tk2d sprite's
 * colour when there is one, otherwise the material's. TransitionFader builds these in Awake and
 * applies the start colours at once. It schedules fade windows on transition events and hides or
 * shows renderers with a transparent target at stage start and end.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FadeObj {
	public Color		origCol;
	public Color		targetCol;
	public Renderer		renderer;
	public tk2dBaseSprite sprite;
	
	public FadeObj(Renderer r){
		renderer				= r;
		sprite 				    = r.transform.GetComponent<tk2dBaseSprite>();
		
		if(sprite != null){
			origCol				= sprite.color;
			targetCol			= sprite.color;
		}else{
			origCol				= r.material.color;
			targetCol			= r.material.color;
		}
	}
	public void SetColor(Color col){
		if(sprite != null){
			sprite.color		= col;
		}else{
			renderer.material.SetColor("_Color", col);
		}
	}
}

public class TransitionFader : MonoBehaviour {
	
	#region inspector properties
	public Transform mainObj;
	public float transDurationPercent				= 1.0f;
	#endregion
	
	#region private properties
	private List<FadeObj> objToFade;

	public float startOffsetPercent;
	public bool reverse;
	
	private float startTime;
	private float endTime;
	private float ratio;
	private bool colorsReversed;
	#endregion
	
	#region MonoBehaviour methods
	void Awake () {
		
		initObjToFade();
		fadeMainObj();
	}
	void OnEnable(){
		EventManager.StageTransIn 	+= initTransFadeIn;
		EventManager.StageTransOut 	+= initTransFadeOut;
		
		EventManager.StageStart 	+= disableTransparentenderer;
		EventManager.StageEnd 		+= enableTransparentRenderer;
	}
	void OnDisable(){
		EventManager.StageTransIn 	-= initTransFadeIn;
		EventManager.StageTransOut 	-= initTransFadeOut;
		
		EventManager.StageStart 	-= disableTransparentenderer;
		EventManager.StageEnd 		-= enableTransparentRenderer;
	}
	#endregion
	
	#region private methods
	void initObjToFade(){
		objToFade				= new List<FadeObj>();
		foreach(Renderer r in mainObj.GetComponentsInChildren<Renderer>()){
			FadeObj fadeObj		= new FadeObj(r);
			
			// Without reverse a fade starts fully transparent and ends at the renderer's own
			// alpha; with reverse it starts at that alpha and ends transparent.
			if(!reverse){
				fadeObj.origCol.a	*= 0;
				fadeObj.targetCol.a	*= 1;
			}else{
				fadeObj.origCol.a	*= 1;
				fadeObj.targetCol.a	*= 0;
			}
			
			objToFade.Add(fadeObj);
		}
	}
	void initTransFadeIn(){
		float transitionTime		= Stage.i.TransInTime * transDurationPercent;
		
		// An earlier out fade swapped the colours; the in fade runs from the original start again.
		if(colorsReversed)
			reverseColors();
		// The in window lasts the full transitionTime after its offset start: TransInTime 2,
		// percent 1 and offset 0.5 give startTime now+1 and endTime now+3.
		startTime					= C.time + startOffsetPercent * transitionTime;
		endTime						= transitionTime + startTime;
	}
	void initTransFadeOut(){
		float transitionTime		= Stage.i.TransOutTime * transDurationPercent;
		
		endTime						= C.time + Stage.i.TransOutTime;
		startTime					= endTime - (transitionTime + startOffsetPercent * transitionTime);
		
		// The swap makes the out fade run from target back to start; the flag lets the next in
		// fade undo it.
		reverseColors();
	}
	void reverseColors(){
		foreach(FadeObj fo in objToFade){
			Color tmp				= fo.origCol;
			fo.origCol				= fo.targetCol;
			fo.targetCol			= tmp;
		}
		colorsReversed				= !colorsReversed;
	}
	void Update () {
		if(timeInTransitionRange()){
			
			calculateTransRatio();
			fadeMainObj();
		}
	}
	bool timeInTransitionRange(){
		return startTime <= C.time && C.time <= endTime + C.deltaTime;
	}
	void calculateTransRatio(){	
		if(endTime - startTime == 0){
			ratio					= 1;
			return;
		}
		
		ratio						= 1 - (endTime - C.time)/(endTime - startTime);
		ratio						= Mathf.Clamp01(ratio);
	}
	void fadeMainObj(){
		foreach(FadeObj fo in objToFade){
			Color lerpCol			= Color.Lerp (fo.origCol, fo.targetCol, ratio);
			fo.SetColor(lerpCol);
		}
	}
	void disableTransparentenderer(){
		toggleTransparentRenderers(false);
	}
	void enableTransparentRenderer(){
		toggleTransparentRenderers(true);
	}
	void toggleTransparentRenderers(bool isEnabled){
		// Selects by the current target alpha; out fades swap colours, so the chosen set depends
		// on which transition ran last.
		var transparentRenderers = from FadeObj o in objToFade
									where o.targetCol.a == 0
									select o;
		
		foreach(FadeObj fo in transparentRenderers){
			fo.renderer.enabled		= isEnabled;
		}
	}
	#endregion
}
