/*
 * Draws a path as one LineRenderer per run of same-colored nodes, plus an under-path line with one
 * vertex per node and a two-point line for rejected steps. Each added node appends one
 * PathSegment, so pathRend is indexed like path.nodes. A segment records which renderer and vertex
 * hold its node, and at a color change also the extra vertex added to the previous renderer, so
 * both lines meet at that node.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Manages the line renderer that displays the path.
/// </summary>
public class PathRenderer : MonoBehaviour {
	class PathSegment {
		public int currLocIdx, oldLocIdx;
		public LineRenderer currLineRend, oldLineRend;
		public Color currBaseColor;
	}
	List<PathSegment> pathRend;

	LineRenderer invalidLineRend;
	AutoHider invalidAutoHider;

	public PlayerPath path;
	GamePlayer player;

	Vector3 UnderPathOffset = Vector3.forward * 1f;

	LineRenderer underPathLineRend;

	float InvalidTextureScale = 0.1f;

	public void Init (PlayerPath pPath) {
		path = pPath; player = pPath.player;
		invalidLineRend = (Object.Instantiate(C.i.InvalidPathPrefab) as GameObject).GetComponent<LineRenderer>();
		invalidLineRend.transform.parent = transform;
		invalidAutoHider = invalidLineRend.transform.GetComponent<AutoHider>();

		underPathLineRend = (Object.Instantiate(C.i.UnderPathPrefab) as GameObject).GetComponent<LineRenderer>();
		underPathLineRend.transform.parent = transform;
		underPathLineRend.enabled = false;

		pathRend = new List<PathSegment>();
	}

	public void addNewNodeToLineRenderer(Node node){
		PathSegment pathSegment    = new PathSegment();
		pathSegment.currBaseColor 	= player.RealColor;

		// Trace: the first node gets a new renderer with two vertices at its position and
		// currLocIdx 0; a second node of the same color sets currLocIdx 1 and overwrites vertex 1.
		if (pathRend.Count == 0)
			CreateNewLineRenderer(node, pathSegment);
		else if (player.RealColor == lastSeg.currBaseColor) {
			pathSegment.currLineRend = lastSeg.currLineRend;
			pathSegment.currLocIdx   = lastSeg.currLocIdx + 1;
			pathSegment.currLineRend.SetVertexCount (pathSegment.currLocIdx + 1);
			pathSegment.currLineRend.SetPosition (pathSegment.currLocIdx, node.pos); }
		else if (player.RealColor != lastSeg.currBaseColor) {
			CreateNewLineRenderer(node, pathSegment);
			pathSegment.oldLineRend = lastSeg.currLineRend;
			pathSegment.oldLocIdx   = lastSeg.currLocIdx + 1;
			pathSegment.oldLineRend.SetVertexCount (pathSegment.oldLocIdx + 1);
			pathSegment.oldLineRend.SetPosition (pathSegment.oldLocIdx, node.pos); }

		pathRend.Add (pathSegment);
		underPathLineRend.SetVertexCount(path.nodes.Count);
		underPathLineRend.SetPosition(node.idx, node.pos + UnderPathOffset);
	}

	PathSegment lastSeg { get { return pathRend[pathRend.Count-1]; } }

	public void ResetVertexFromIdx(int idx) {
		// Entries after idx are removed, destroying only renderers created at a color change; the
		// entry at idx then trims its shared renderer to its own vertex. Example: entries 0 to 5
		// with idx 3 drop 5 and 4 and cut at entry 3.
		for( int segIdx = pathRend.Count-1; segIdx >= 0; segIdx--)
			 if( idx >= segIdx ) {
				pathRend[segIdx].currLineRend.SetVertexCount(pathRend[segIdx].currLocIdx+1);
				break;
			 } else {
				if (    pathRend[segIdx].oldLineRend != null)
					Destroy(pathRend[segIdx].currLineRend.gameObject);
				pathRend.RemoveAt(segIdx);
			 }
		underPathLineRend.SetVertexCount(idx + 1);
	}

	public void ResetPathRendVertPos(int nodeIdx, Vector3 nodePos) {
		PathSegment segment = pathRend[nodeIdx];
		segment.currLineRend.SetPosition (segment.currLocIdx, nodePos);
		// A node at a color change sits in two renderers, so both vertices move.
		if (segment.oldLineRend != null)
			segment.oldLineRend.SetPosition (segment.oldLocIdx, nodePos);
		underPathLineRend.SetPosition(nodeIdx, nodePos + UnderPathOffset);
	}

	public void ShowInvalidPath(Vector3 lastNodePos, Vector3 origNewNodePos) {
		// The sound plays only when the invalid line is already enabled at the time of the call.
		if(invalidLineRend.enabled)
			Sound.Play(Sound.i.RedPathViolation);
		invalidAutoHider.Show (0.1f);
		invalidLineRend .SetPosition (0, lastNodePos);
		invalidLineRend .SetPosition (1, origNewNodePos);

		// The texture tiles once per 10 units: a 20-unit line gets scale 2.
		invalidLineRend.material.mainTextureScale = new Vector2((lastNodePos- origNewNodePos ).magnitude*InvalidTextureScale, 1);
	}

	public void ShowUnderPath() {
		underPathLineRend.enabled = true;
	}

	public void HideUnderPath() {
		underPathLineRend.enabled = false;
	}

	void CreateNewLineRenderer(Node node, PathSegment ps) {
		ps.currLineRend = (Object.Instantiate(C.i.pathRenderPrefab) as GameObject).GetComponent<LineRenderer>();
		// Keeps the prefab material's alpha and takes only RGB from the segment color.
		ps.currLineRend.material.color = new Color(ps.currBaseColor.r,ps.currBaseColor.g,ps.currBaseColor.b,      ps.currLineRend.material.color.a);
		ps.currLineRend.SetVertexCount(2);
		ps.currLineRend.SetPosition(0, node.pos);
		ps.currLineRend.SetPosition(1, node.pos);

		ps.currLineRend.transform.parent = transform;
}	}
