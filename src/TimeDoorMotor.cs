using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Replays door spans keyed by sim time. The span [time, time+duration) that holds the sim time
/// gives the state (the latest-starting one if several do), CLOSED where none does; then the
/// time elapsed in that span, 0 where none.
/// </summary>
public class TimeDoorMotor : MonoBehaviour {
	class DoorEvent {
		public float		time;
		public float		duration;
		public DoorState	state;
		public Transform	owner;
	}
	private List<DoorEvent> events = new List<DoorEvent>();

	public event System.Action<DoorState>	MotorStateUpdate;
	public event System.Action<float>		MotorValueUpdate;

	#region MonoBehaviour methods
	void OnEnable(){
		EventManager.SimTimeChanged		+= OnSimTimeChanged;
		EventManager.DeleteEventsOf		+= DeleteEvents;
	}
	void OnDisable(){
		EventManager.SimTimeChanged		-= OnSimTimeChanged;
		EventManager.DeleteEventsOf		-= DeleteEvents;
	}
	#endregion

	#region public methods
	public void AddDoorEvent(float time, float duration, DoorState state, Transform owner){
		DoorEvent e		= new DoorEvent();
		e.time			= time;
		e.duration		= duration;
		e.state			= state;
		e.owner			= owner;
		events.Add(e);
	}
	#endregion

	#region observer methods
	void OnSimTimeChanged(float simTime){
		if(events.Count > 0)
			UpdateMotor(simTime);
	}
	/// <summary>
	/// Answers even when no event is left, so a door opened by a cut path closes again.
	/// </summary>
	void DeleteEvents(float time, Transform owner){
		events.RemoveAll(e => e.owner == owner && e.time > time);
		UpdateMotor(C.simTime);
	}
	void UpdateMotor(float simTime){
		DoorEvent curr = null;
		foreach(DoorEvent e in events)
			if(e.time <= simTime && simTime < e.time + e.duration && (curr == null || e.time >= curr.time))
				curr = e;

		if(MotorStateUpdate != null)
			MotorStateUpdate(curr == null ? DoorState.CLOSED : curr.state);
		if(MotorValueUpdate != null)
			MotorValueUpdate(curr == null ? 0 : simTime - curr.time);
	}
	#endregion
}
