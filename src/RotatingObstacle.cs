/*
 * On each simulation-time change it sets the z rotation to the starting angles plus rotSpeed times
 * C.simTime, turning the obstacle through its rigidbody.
 */
using UnityEngine;

public class RotatingObstacle : MonoBehaviour {
	public float rotSpeed = 1;
	private Vector3 origRot;
	
	void Awake(){
		origRot = transform.rotation.eulerAngles;
	}
	void OnEnable(){
		EventManager.SimTimeChanged 	+= RotateObsticle;
	}
	void OnDisable(){
		EventManager.SimTimeChanged 	-= RotateObsticle;
	}
	
	void RotateObsticle(float simTime){
		Vector3 updatedRot = origRot + new Vector3(0, 0, rotSpeed*C.simTime);
		rigidbody.MoveRotation(Quaternion.Euler(updatedRot));
	}
}
