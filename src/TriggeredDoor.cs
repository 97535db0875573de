/*
 * Opens a door for openDuration when a trigger adds an open event at the current simulation time,
 * showing the time left as text and DoorTimer dots. Awake adds a Fader and a TimeDoorMotor; state
 * changes toggle fade, colliders and sound, and value updates refresh the countdown.
 */
using UnityEngine;

public class TriggeredDoor : MonoBehaviour {
	public Transform	obstacle;
	public TextMesh		textToDisplay;
	
	public float		openDuration 	= 1.0f;
	public DoorTimer	doorTimer;
	
	private Fader		fader;
	
	private TimeDoorMotor _tDoorMotor;
	private DoorState	_state			= DoorState.CLOSED;
	
	#region MonoBehaviour methods
	void Awake () {
		initFader();
		
		_tDoorMotor	= gameObject.AddComponent<TimeDoorMotor>();
		_tDoorMotor.MotorStateUpdate	+= UpdateDoorState;
		_tDoorMotor.MotorValueUpdate	+= UpdateDoorText;
		UpdateDoorText();
	}
	void OnEnable(){
		EventManager.StageTransIn 	+= ResetTimer;
	}
	void OnDisable(){
		EventManager.StageTransIn 	-= ResetTimer;
	}
	#endregion
	
	#region private methods
	void initFader(){
		fader	= gameObject.AddComponent<Fader>();
		fader.initFader(obstacle);
	}
	#endregion
	
	#region public methods
	public void AddOpenEvent(GamePlayer currPlayer) {
		_tDoorMotor.AddDoorEvent(C.simTime, openDuration, DoorState.OPEN, currPlayer.transform);
	}
	
	void UpdateDoorState(DoorState newState){
		if(newState == _state)
			return;
		
		if(newState == DoorState.OPEN)
			OpenDoor();
		if(newState == DoorState.CLOSED)
			CloseDoor();
		
		_state	= newState;
	}
	void ResetTimer(){
		// An elapsed time equal to the full duration makes an open door show 0, while a closed
		// door shows the full duration.
		UpdateDoorText(openDuration);
	}
	void UpdateDoorText(float elapsedTime = 0){
		if(_state == DoorState.OPEN)
			textToDisplay.text = (openDuration - elapsedTime).ToString("0.0");
		if(_state == DoorState.CLOSED)
			textToDisplay.text = openDuration.ToString("0.0");
		doorTimer.UpdateTimer(_state == DoorState.OPEN ? openDuration - elapsedTime : openDuration);
	}
	void OpenDoor(){
		fader.fadeRendererOff();
		fader.disableColliders();
		
		Sound.Play(Sound.i.BlueDoorOpen);				
	}
	void CloseDoor(){
		// This runs before the state field changes, so the still-open state is read with zero
		// elapsed and the full duration is shown.
		UpdateDoorText(0);
		fader.fadeRendererOn();
		fader.enableColliders();
		
		Sound.Play(Sound.i.BlueDoorClose);
	}
	#endregion
}
