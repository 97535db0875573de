/*
 * Smooths the path's newest corner: after each added node, the node before last moves to the
 * midpoint of its neighbors.
 */
using System.Collections.Generic;
using UnityEngine;

public class Smoother : MonoBehaviour {
	private static int pathSmoothRange = 1;
	public static void 				  SmoothPath(List<Node> nodes) {
										SmoothPathAVg(nodes); }

	public static void 				  SmoothPathAVg(List<Node> nodes) {
		if (nodes.Count > pathSmoothRange * 2 + 1) {
			// With range 1 this needs at least 4 nodes; for 5 nodes, node 3 moves to the midpoint
			// of nodes 2 and 4, and nodes 2, 3 and 4 are refitted because each node's rotation and
			// collider reach back to its predecessor.
			int start 				 = nodes.Count - (pathSmoothRange * 2 + 1);
			int idxToSmooth 		 = nodes.Count - (pathSmoothRange + 1);
			int end 				 = nodes.Count - 1;
			Vector3 moveToDestination= (nodes[end].pos - nodes[start].pos);
			Vector3 moveTo			 = moveToDestination * 0.5f + nodes[start].pos;
			nodes[idxToSmooth].pos 	 = moveTo;

			if( idxToSmooth > 0)
				NodesMngr.SetupNodeAndColliders(nodes[idxToSmooth - 1]);
			NodesMngr.SetupNodeAndColliders(nodes[idxToSmooth]);
			if( idxToSmooth < nodes.Count)
				NodesMngr.SetupNodeAndColliders(nodes[idxToSmooth + 1]);

			nodes[0].path.pathRenderer.ResetPathRendVertPos(idxToSmooth, nodes[idxToSmooth].pos);
}	}	}
