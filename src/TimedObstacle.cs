/*
 * Runs a door that cycles closed then open for fixed durations over the whole stage time. Start
 * adds a Fader and a TimeDoorMotor and schedules every cycle's events. Motor state changes toggle
 * fade, colliders and sound, and motor value updates refresh the countdown label.
 */
using UnityEngine;

public class TimedObstacle : MonoBehaviour {
	public Transform	obstacle;
	public TextMesh		textToDisplay;

	public float		closedDuration 	= 1.0f;
	public float		openedDuration 	= 1.0f;
	
	private Fader		fader;
	
	private TimeDoorMotor _tDoorMotor;
	private DoorState	_state			= DoorState.CLOSED;
	
	#region MonoBehaviour methods
	void Start () {
		initFader();
		initTimeMotor();
		UpdateDoorText();
	}
	#endregion
	
	#region private methods
	void initFader(){
		fader	= gameObject.AddComponent<Fader>();
		fader.initFader(obstacle);
	}
	void initTimeMotor(){
		_tDoorMotor	= gameObject.AddComponent<TimeDoorMotor>();
		_tDoorMotor.MotorStateUpdate	+= UpdateDoorState;
		_tDoorMotor.MotorValueUpdate	+= UpdateDoorText;
		createCloseEvents();
		createOpenEvents();
	}
	void createCloseEvents(){
		// With closed 1 and open 2 over stage time 7, closed phases start at 0, 3 and 6, and open
		// phases at 1, 4 and 7; a start equal to StageTime is included.
		for(float i = 0; i <= Stage.i.StageTime; i += (closedDuration + openedDuration)){
			_tDoorMotor.AddDoorEvent(i, closedDuration, DoorState.CLOSED, this.transform);
		}
	}	
	void createOpenEvents(){
		for(float i = closedDuration; i <= Stage.i.StageTime; i += (closedDuration + openedDuration)){
			_tDoorMotor.AddDoorEvent(i, openedDuration, DoorState.OPEN, this.transform);
		}
	}
	void UpdateDoorState(DoorState newState){
		// Repeated states are ignored, so fades and sounds fire only on a change.
		if(newState == _state)
			return;
		
		if(newState == DoorState.OPEN)
			OpenDoor();
		if(newState == DoorState.CLOSED)
			CloseDoor();
		
		_state	= newState;
	}
	void UpdateDoorText(float elapsedTime = 0){
		// The label shows time left in the current phase, e.g. open 2 with 0.5 elapsed shows 1.5.
		if(_state == DoorState.OPEN)
			textToDisplay.text = (openedDuration - elapsedTime).ToString("0.0");
		if(_state == DoorState.CLOSED)
			textToDisplay.text = (closedDuration - elapsedTime).ToString("0.0");
	}
	#endregion
	
	#region public methods
	public void OpenDoor(){
		fader.fadeRendererOff();
		fader.disableColliders();
		
		Sound.Play(Sound.i.BlueDoorOpen);				
	}
	public void CloseDoor(){
		fader.fadeRendererOn();
		fader.enableColliders();

		Sound.Play(Sound.i.BlueDoorClose);
	}
	#endregion
}
