/*
 * Turns a horizontal mouse drag of more than 300 world units into a world shift, measured along x
 * from press to release.
 */
using UnityEngine;

public class MenuSwipeController : MonoBehaviour {

	enum State {Swipe, Free};
	State state  = State.Free;

	Vector3 lastTouchPos;

	void Update ()
	{
		if(Input.GetMouseButtonDown(0) && state == State.Free)
		{
			state = State.Swipe;
			lastTouchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		}
		if(Input.GetMouseButtonUp(0) && state == State.Swipe)
		{
			state = State.Free;
			float move = Camera.main.ScreenToWorldPoint(Input.mousePosition).x-lastTouchPos.x;
			if(Mathf.Abs(move)>300)
			{
				// Dragging right raises ShiftWorldLeft: pressing at x 100 and releasing at x 500
				// gives move 400.
				if(move>0)
				{
					EventManager.RaiseShiftWorldLeft();
				}
				else
				{
					EventManager.RaiseShiftWorldRight();
				}
			}
			// SwipeEnded is raised after every release, shift or not.
			EventManager.RaiseSwipeEnded();
		}
	}
}
