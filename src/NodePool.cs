/*
 * Recycles path nodes: nodes cut from a path's end lose their children, are disabled and stacked
 * here, and GetNewNode reactivates the last one stacked or instantiates the prefab when none
 * remain.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Object pool for Nodes
/// </summary>
public class NodePool {
	static List<Node> nodes;

	public static void DeleteNodesFromPath(List<Node> pathNodes, float upToTime) {
		NodesLazyInit();
		// Walks from the end and stops at the first node not later than upToTime, so times must
		// not decrease along the list; times [0,1,2,3] with upToTime 1.5 remove 3, then 2.
		for (int nodeIdx = pathNodes.Count -1; nodeIdx >= 0; nodeIdx--)
			if(pathNodes[nodeIdx].pathTime > upToTime) {
				Node deletedNode = pathNodes[nodeIdx];
				deletedNode.transform.DetachChildren();
				deletedNode.gameObject.SetActive(false);
				deletedNode.name = "Disabled ~ "+ deletedNode.name;
				nodes.Add(deletedNode);
				pathNodes.RemoveAt (nodeIdx);
			} else break;
	}

	public static Node GetNewNode () {
		NodesLazyInit ();
		if (nodes.Count > 0) {
			Node node = nodes[nodes.Count - 1];
			nodes.RemoveAt(nodes.Count - 1);
			node.gameObject.SetActive(true);
			node.ClearNode();
			return node;
		}
		return (Object.Instantiate(C.i.nodePrefab) as GameObject).GetComponent<Node>();
	}

	static void NodesLazyInit() {
		if (nodes != null) return;
		nodes = new List<Node>();
		EventManager.StageTransOut += EmptyNodePool;
	}

	static void EmptyNodePool() {
		nodes.Clear();
	}
}
