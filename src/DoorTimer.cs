/*
 * Shows a remaining time as a row of dots centred on this object: UpdateTimer adds dots as the
 * count grows, then sets each dot's target scale and offset, which TimerDot eases toward.
 */
using UnityEngine;
using System.Collections.Generic;

public class DoorTimer : MonoBehaviour {
	private List<TimerDot>	dots;
	private Vector3			dotOffset		= Vector3.right * 120 - Vector3.forward*10;
	
	public void Awake() {
		dots = new List<TimerDot>();
	}
	
	public void UpdateTimer(float newTime) {
		int lastIdx			=  Mathf.CeilToInt(newTime)-1;
		AddDotsIfNeeded(newTime);
		for(int i = 0; i < dots.Count; i++) {
			if(i <= newTime) {
				dots[i].gameObject.SetActive(true);
				// With newTime 2.5, lastIdx is 2, so dots 0 and 1 get scale 1 and dot 2 gets 0.5,
				// at offsets -1, 0 and +1 times dotOffset.
				dots[i].targetScaleRatio	= Mathf.Clamp01(newTime-i);
				dots[i].targetPosLocal		= (i-lastIdx/2f)*dotOffset;
			}
			if(i > lastIdx && dots[i].gameObject.activeInHierarchy) {
				dots[i].gameObject.SetActive(false);
			}
		}
	}
	
	private void AddDotsIfNeeded(float newTime) {
		if(dots == null || C.i == null) {
			return;
		}
		// A fraction of 0.3 or less adds no dot: 2.2 needs ceil(1.9) = 2 dots, while 2.5 needs 3.
		while(Mathf.CeilToInt(newTime - 0.3f) > dots.Count) {
			var dot			= ((GameObject)Instantiate(C.i.TimerDot)).GetComponent<TimerDot>();
			dot.transform.parent = transform;
			dot.targetPosLocal = Vector3.zero;
			dot.targetScaleRatio= 1;
			dots.Add(dot);
		}
	}
}
