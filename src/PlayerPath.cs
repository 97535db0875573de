/*
 * Holds one player's ordered path nodes. After that player's drawing ends or their events are
 * deleted, it recomputes each node's distance and time in list order, sends every node position
 * with its time to the player's position motor, and stores the total length. It listens only while
 * enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerPath : MonoBehaviour {
	public List<Node>					nodes;
	public Dictionary<float, TimeStamp> 	stamps;
	
	public PathPlotter					pathPlotter;
	public PathRenderer 				pathRenderer;
	public float 						length;
	public float 						nextTimeStampAt;
	public GamePlayer					player;
	public Transform					nodesHolder;
	
	#region MonoBehaviour methods
	void OnEnable() {
        EventManager.DrawingEnded               += RecalculatePathStatsOnDrawEnd;
		EventManager.DeleteEventsOf 			+= RecalculatePathStatsOnDeleteEvents;
	}
	
	void OnDisable(){
		EventManager.DrawingEnded				-= RecalculatePathStatsOnDrawEnd;
		EventManager.DeleteEventsOf 			-= RecalculatePathStatsOnDeleteEvents;
	}
	#endregion
	
	#region event observer methods
	/// <summary>
	/// Deleted events for this player's transform trigger the same full rebuild as the end of
	/// drawing.
	/// </summary>
	public void RecalculatePathStatsOnDeleteEvents(float t, Transform pPlayer) {
		if(player.transform == pPlayer){
			RecalculatePathStatsOnDrawEnd(player);
		}
	}

    public void RecalculatePathStatsOnDrawEnd(GamePlayer pPlayer) {
        // Other players' events are ignored, and an empty path stops here before lastNode is read.
        if(pPlayer != player || this.isEmpty) {
            return;
        }
		foreach(var node in nodes) {
			node.RecalculateNodeStats();
			player.PositionMotor.AddPositionEvent(node.pos, node.pathTime, player.transform);
		}
        length							= lastNode.pathDistance;
    }
	#endregion

	#region public methods
	public float	pathDuration{
		get{
			return length / player.speed;
		}
	}
	
	public Node GetNodeAtIndex(int pIdx) {
		if(pIdx < nodes.Count) {
			return nodes[pIdx];
		} else {
			return null;
		}
	}

	public bool			isEmpty	{	get	{		return nodes.Count == 0;			}	}
	/// <summary>
	/// lastNode throws on an empty list, and beforeLast throws with fewer than two nodes.
	/// </summary>
	public Node			lastNode	{	get	{		return nodes[nodes.Count-1];		}	}
	public Node			beforeLast	{	get {		return nodes[nodes.Count-2];		}	}
	#endregion
}
