/*
 * Eases a sprite's local position and scale toward targets set elsewhere, closing a C.deltaTime
 * times MoveSpeed share of the gap each frame.
 */
using UnityEngine;

public class TimerDot : MonoBehaviour {
	private Vector3		origScale;
	private float 		MoveSpeed			= 5;
	private tk2dSprite	sprite;
	
	public Vector3		targetPosLocal;
	public float		targetScaleRatio;
	
	void Awake() {
		sprite				= GetComponent<tk2dSprite>();
		origScale			= sprite.scale;
	}
	
	void Update () {
		UpdatePosition();
		UpdateScale();
	}
	
	private void UpdatePosition() {
		// Movement stops within one unit and scaling at a squared gap of 0.01, so the last bit of
		// the gap is left as it is.
		if((targetPosLocal - transform.localPosition).sqrMagnitude > 1) {
			transform.localPosition	= Vector3.Lerp(transform.localPosition, targetPosLocal, C.deltaTime * MoveSpeed);
		}
	}
	
	private void UpdateScale() {
		if((sprite.scale - origScale * targetScaleRatio).sqrMagnitude > 0.01f) {
			sprite.scale		= Vector3.Lerp(sprite.scale, origScale * targetScaleRatio, C.deltaTime * MoveSpeed);
		}
	}
}
