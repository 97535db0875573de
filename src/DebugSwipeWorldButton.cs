/*
 * Keeps every enabled left and right world-swipe button in one static list. After a click, a stage
 * transition or a finished swipe, it shows all of them, then hides the left one on world 1 and the
 * right one on world 6. A click raises the matching shift-world event before the refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugSwipeWorldButton : MonoBehaviour {

	public enum SwipeType {Left, Right};
	public SwipeType type;
	public tk2dSprite circ;
	public GameObject another;
	private static List<DebugSwipeWorldButton> buttons;

	void OnEnable () {
		if (buttons == null) buttons = new List<DebugSwipeWorldButton>();
		buttons.Add(this);
		// Every enabled button subscribes, so each event runs SetVisibility once per button, and
		// each run updates all the buttons.
		EventManager.StageTransIn += SetVisibility;
		EventManager.SwipeEnded += SetVisibility;
	}
	
	void OnDisable()
	{
		buttons.Remove(this);
		EventManager.StageTransIn -= SetVisibility;
		EventManager.SwipeEnded -= SetVisibility;
	}

	void OnMouseUp()
	{
		if (type == SwipeType.Left)
		{
			EventManager.RaiseShiftWorldLeft();
		}
		else
		{
			EventManager.RaiseShiftWorldRight();
		}
		SetVisibility();
	}
	
	void SetVisibility()
	{
		foreach(DebugSwipeWorldButton b in buttons)
		{
			b.renderer.enabled = true;
			b.circ.renderer.enabled = true;
			b.another.SetActive(true);
			if (b.type == SwipeType.Left && MenuWorldController.Instance.CurrLevelNum.world == 1)
			{
				b.renderer.enabled = false;
				b.circ.renderer.enabled = false;
				b.another.SetActive(false);
			}
			if (b.type == SwipeType.Right && MenuWorldController.Instance.CurrLevelNum.world == 6)
			{
				b.renderer.enabled = false;
				b.circ.renderer.enabled = false;
				b.another.SetActive(false);
			}
		}
	}
}
