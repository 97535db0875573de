/*
 * A point on a player's drawn path that stores direction, distance and travel time accumulated
 * through its predecessor.
 */
using UnityEngine;

public class Node : MonoBehaviour {
	public PlayerPath					path;
	public int							idx;
	public float 						distanceFromPrevNode;
	public Vector3						dirToPrevNode;
	public float 						pathDistance;
	public float 						pathTime;

	public Vector3 pos {
		get {
			return transform.position;
		}
		set {
			transform.position			= value;
		}
	}		
	
	private Node _prev;
	public Node	prevNode {
		get {
			return _prev;
		}
		set {
			_prev						= value;
			RecalculateNodeStats();
		}
	}
	/// <summary>
	/// pathDistance builds on the previous node's, so nodes must be recalculated in path order; a
	/// node without a predecessor keeps its values. Example: prev at 10, 4 units away, speed 2
	/// gives pathDistance 14 and pathTime 7.
	/// </summary>
	public void RecalculateNodeStats() {
		if(_prev != null) {
			dirToPrevNode				= _prev.pos - this.pos;
			distanceFromPrevNode		= dirToPrevNode.magnitude;
			pathDistance				= _prev.pathDistance + distanceFromPrevNode;
			pathTime					= pathDistance / path.player.speed;
		}
	}
	
	public void ClearNode(){
		idx						= 0;
		distanceFromPrevNode	= 0;
		pathDistance			= 0;
		pathTime				= 0;
		_prev					= null;
	}
}
