using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Replays colour changes keyed by sim time: the colour of the latest event not after the sim
/// time, and before the first one the colour the character started with.
/// </summary>
public class TimeColorMotor : MonoBehaviour {
	class ColorEvent {
		public PlayerColor	color;
		public float		time;
		public Transform	owner;
	}
	private List<ColorEvent> events = new List<ColorEvent>();
	private PlayerColor startColor;

	public event System.Action<PlayerColor> MotorUpdate;

	#region MonoBehaviour methods
	void Awake(){
		// Added from GamePlayer.Awake, so this is the colour set on the character.
		startColor = GetComponent<GamePlayer>().color;
	}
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
	/// <summary>
	/// Kept sorted by time; of events at the same time the last added wins.
	/// </summary>
	public void AddColorEvent(PlayerColor color, float time, Transform owner){
		int idx = 0;
		while(idx < events.Count && events[idx].time <= time)
			idx++;

		ColorEvent e	= new ColorEvent();
		e.color			= color;
		e.time			= time;
		e.owner			= owner;
		events.Insert(idx, e);
	}
	#endregion

	#region observer methods
	void OnSimTimeChanged(float simTime){
		if(events.Count > 0)
			UpdateMotor(simTime);
	}
	/// <summary>
	/// Answers even when no event is left, so a cut path gives the start colour back.
	/// </summary>
	void DeleteEvents(float time, Transform owner){
		events.RemoveAll(e => e.owner == owner && e.time > time);
		UpdateMotor(C.simTime);
	}
	void UpdateMotor(float simTime){
		PlayerColor col = startColor;
		foreach(ColorEvent e in events)
			if(e.time <= simTime)
				col = e.color;

		if(MotorUpdate != null)
			MotorUpdate(col);
	}
	#endregion
}
