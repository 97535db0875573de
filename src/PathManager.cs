/*
 * Builds a player's path object tree and keeps it in step as nodes are added or the path is cut
 * back. AddNodeToPath creates the node, updates length, time stamps and simulation time, then
 * smooths, draws and moves the player. ResetPathFromNode removes later nodes and rolls the same
 * state back, and ResetTheWholePath also moves node 0 to the player.
 */
using UnityEngine;

public class PathManager {
	public static PlayerPath PathFactory(GamePlayer player) {
		GameObject pathObject = new GameObject("Path => " + player.transform.name);
		PlayerPath path = pathObject.AddComponent<PlayerPath>();
		path.pathPlotter = new PathPlotter (path);
		path.player = player;
		path.nodes  = new System.Collections.Generic.List<Node>();

		GameObject rendererObject = new GameObject();
		rendererObject.name = player.name + "Path Renderer";
		path.pathRenderer = rendererObject.AddComponent<PathRenderer>();
		path.pathRenderer.transform.parent = path.transform;
		path.pathRenderer.Init(path);

		path.nextTimeStampAt = C.TimeStampsIntervals;

		path.nodesHolder = new GameObject("Nodes").transform;
		path.nodesHolder.parent = path.transform;

		return path;
	}
	
	public static void AddNodeToPath(PlayerPath path, Vector3 pNewNodePos, string AutoNodeSource = "") {
		Node node = NodesMngr.CreateAndSetupNode(path, pNewNodePos, AutoNodeSource);

		path.length = node.pathDistance;
		TimeStampsMng.CreateLabels(path);
		C.simTime = node.pathTime;

		// Smoothing runs before the renderer gets the new node because it updates the renderer
		// entry of the node before last, which already exists.
		Smoother.SmoothPath(path.nodes);
		path.pathRenderer.addNewNodeToLineRenderer(node);
		path.player.MovePlayer(node.pos);
	}


	public static void ResetTheWholePath(PlayerPath path) {
		if (path.isEmpty) return;
		ResetPathFromNode(path, 0);		
		path.nodes[0].pos = path.player.transform.root.position;
	}

	public static void ResetPathFromNode(PlayerPath path, int nodeIdx) {
		if (path.isEmpty) return;
		// The loop stops at or before nodeIdx, whose time is never later than itself, so
		// nodes[nodeIdx] stays valid for the lines below.
		NodePool.DeleteNodesFromPath (path.nodes, path.nodes [nodeIdx].pathTime);
		TimeStampsMng.DisableDeletedStamps (path, path.nodes[nodeIdx].pathTime);
		C.simTime = path.nodes [nodeIdx].pathTime;

		EventManager.RaiseDeleteEventsOf(path.nodes[nodeIdx].pathTime, path.player.transform);

		path.pathRenderer.ResetVertexFromIdx (path.nodes.Count - 1);
		calculateNextTimeStampPosition(path);
	}
	static void calculateNextTimeStampPosition(PlayerPath path) {
		// The next stamp is the next whole time after the last node: pathTime 3.4 gives 4.
		path.nextTimeStampAt = Mathf.FloorToInt (path.lastNode.pathTime) + 1;
}	}
