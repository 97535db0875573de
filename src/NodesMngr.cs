/*
 * Creates path nodes and fits each one to the node before it: a node comes from NodePool and is
 * appended to the path with its list position as idx, then turned toward its predecessor and given
 * a box collider covering the segment back to it.
 */
using UnityEngine;
public class NodesMngr {
	public static Node CreateAndSetupNode(PlayerPath path, Vector3 pNewNodePos, string AutoNodeSource = "") {
		Node node = createNode(path, pNewNodePos, AutoNodeSource);
		SetupNodeAndColliders (node);
		return node;
	}

	static Node createNode(PlayerPath path, Vector3 pNewNodePos, string AutoNodeSource = "") {
		Node node = NodePool.GetNewNode();
		node.transform.position 	= pNewNodePos;
		path.nodes.Add (node);
		node.transform.parent   = path.nodesHolder;
		node.path = path;
		node.idx  = path.nodes.Count - 1;
		node.name = path.player.name + " Node #" + node.idx.ToString("000") + " " + AutoNodeSource;
		if ( node.collider == null)   node.gameObject.AddComponent<BoxCollider>();
		return node;
	}

	public static void SetupNodeAndColliders(Node node) {
		// The first node (idx 0) has no previous node, so its rotation and collider are left
		// unchanged.
		if (node != null && node.idx > 0) {
			node.prevNode = node.path.nodes[node.idx - 1];
			turnNodeTowardPrevNode(node);
			turnTimeStampBackIfPresent(node);
			SetupPathColliderToPrevNode(node);
	}}
	static void SetupPathColliderToPrevNode(Node node){
		BoxCollider boxCollider 	= node.gameObject.GetComponent<BoxCollider>();
		// Collider sizes are in local units, so the world distance is divided by localScale.y;
		// distance 4 with scale.y 2 gives center y 1 and size y 2, spanning 4 world units back
		// from the node.
		boxCollider.center 			= new Vector3 (0, node.distanceFromPrevNode / 2f / node.transform.localScale.y, 0);
		boxCollider.size 			= new Vector3 (1, node.distanceFromPrevNode /      node.transform.localScale.y, 1) ;
	}

	static void turnNodeTowardPrevNode(Node node) {
		node.transform.up = node.dirToPrevNode.normalized;}
	static void turnTimeStampBackIfPresent(Node node){
		TimeStamp timeStamp  = node.transform.GetComponentInChildren<TimeStamp>();
		if (timeStamp != null)
			timeStamp.transform.rotation = Quaternion.identity;
}	}
