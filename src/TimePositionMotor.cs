using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Replays positions keyed by sim time. Between two events the position is interpolated; before
/// the first and after the last it holds that event's position. A motor with no events is silent.
/// </summary>
public class TimePositionMotor : MonoBehaviour {
	class PositionEvent {
		public Vector3		pos;
		public float		time;
		public Transform	owner;
	}
	private List<PositionEvent> events = new List<PositionEvent>();

	public event System.Action<Vector3> MotorUpdate;

	#region MonoBehaviour methods
	void OnEnable(){
		EventManager.SimTimeChanged		+= UpdateMotor;
		EventManager.DeleteEventsOf		+= DeleteEvents;
	}
	void OnDisable(){
		EventManager.SimTimeChanged		-= UpdateMotor;
		EventManager.DeleteEventsOf		-= DeleteEvents;
	}
	#endregion

	#region public methods
	/// <summary>
	/// Events are kept sorted by time; one at a time already held replaces it.
	/// </summary>
	public void AddPositionEvent(Vector3 pos, float time, Transform owner){
		int idx = 0;
		while(idx < events.Count && events[idx].time < time)
			idx++;
		if(idx < events.Count && events[idx].time == time)
			events.RemoveAt(idx);

		PositionEvent e	= new PositionEvent();
		e.pos			= pos;
		e.time			= time;
		e.owner			= owner;
		events.Insert(idx, e);
	}
	#endregion

	#region observer methods
	void DeleteEvents(float time, Transform owner){
		events.RemoveAll(e => e.owner == owner && e.time > time);
		UpdateMotor(C.simTime);
	}
	void UpdateMotor(float simTime){
		if(events.Count == 0 || MotorUpdate == null)
			return;

		// next is the first event after simTime.
		int next = 0;
		while(next < events.Count && events[next].time <= simTime)
			next++;

		if(next == 0)
			MotorUpdate(events[0].pos);
		else if(next == events.Count)
			MotorUpdate(events[next - 1].pos);
		else {
			// Example: events at 1s and 2s with simTime 1.25 give a quarter of the way.
			PositionEvent from	= events[next - 1], to = events[next];
			MotorUpdate(Vector3.Lerp(from.pos, to.pos, (simTime - from.time) / (to.time - from.time)));
		}
	}
	#endregion
}
