/*
 * When a collider whose root holds a GamePlayer enters, every listed door gets an open event for
 * that player and a switch sound plays.
 */
using UnityEngine;

public class DoorTrigger : MonoBehaviour {
	public TriggeredDoor[] doors;
	
	void OnTriggerEnter(Collider col) {
		GamePlayer player = col.transform.root.gameObject.GetComponentInChildren<GamePlayer>();
		if(player != null) {
			foreach(TriggeredDoor door in doors) {
				door.AddOpenEvent(player);
			}
			Sound.Play(Sound.i.SwitchTouch);
		}
	}
}
