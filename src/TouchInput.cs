/*
 * Turns mouse drags into path drawing. A press that hits a player or a path node selects that
 * player, makes a path if needed and cuts the path back, with players taking precedence over
 * nodes; later frames of the held press feed the touch point to the path plotter until the path
 * runs out of stage time. Releasing ends the drawing, sets simulation time to the path's duration
 * and checks for a win.
 */
using UnityEngine;
/// <summary>
/// Manages Mouse inteaction
/// </summary>
public class TouchInput : MonoBehaviour {
	bool isStillDrawing;
	GamePlayer currentPlayer;
	Vector3 touchWorldPos;
	GamePlayer playerHit;
	Node nodeHit;

	void Update() {
		getTouchInput();
	}

	void getTouchInput () {
		if (isTouching && !Stage.IsInTransition)
			resolveDrawingAction();

		if (drawSwipeEnded)
			endDraw();
	}
	
	bool isTouching { get { return Input.GetMouseButton(0); }}
	bool drawSwipeEnded{ get { return Input.GetMouseButtonUp(0); }}

	void resolveDrawingAction() {
		setTouchWorldPos();
		if (isStillDrawing) {
			if( isPlayerOutOfTime ) return;
			currentPlayer.path.pathPlotter.TryToAddNewNodeToPath(touchWorldPos);
		}
		else 
			initDrawSwipe ();
	}

	void setTouchWorldPos() {
		// The depth is minus the camera's z, which puts the point on the z = 0 plane for a camera
		// facing along z.
		Vector3 mouseScreenPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, -C.mainCam.transform.position.z);
		touchWorldPos          = C.mainCam.ScreenToWorldPoint(mouseScreenPos);
	}

	void initDrawSwipe() {
		setPlayerAndNodeHit();

		if (isTouchHitPlayerOrNode) {
			setCurrentPlayer();
			createPathIfNeeded();
			resetPathIfHitPlayer();
			resetPathIfHitOnlyNode();
			EventManager.RaiseDrawingStarted(currentPlayer);
			isStillDrawing = true;
		}
	}

	/// <summary>
	/// The 0.001 margin counts a duration that falls short of StageTime only by rounding as out of
	/// time.
	/// </summary>
	bool isPlayerOutOfTime { get{ return currentPlayer.path.pathDuration + 0.001 >= Stage.i.StageTime;} }
	
	bool isTouchHitPlayerOrNode {get {return nodeHit || playerHit;}}

	void setPlayerAndNodeHit(){
		playerHit = null;
		nodeHit    = null;
		
		// Sweeps a sphere of radius 25 along +z, starting 100 units before the touch point.
		RaycastHit[] hits = Physics.SphereCastAll(touchWorldPos - Vector3.forward * 100f, 25f, Vector3.forward * 100f);

		foreach (RaycastHit hit in hits) {
			Node n  = hit.transform.GetComponentInChildren<Node>();
			GamePlayer p  = hit.transform.GetComponentInChildren<GamePlayer>();

			ChooseClosestPlayer( p );
			ChooseEarliestNode ( p,n );
		}
	}
	void ChooseClosestPlayer(GamePlayer p) {
		if (p != null) {
			if (  playerHit != null ) {
				if ( IsACloser(touchWorldPos, p.transform.position, playerHit.transform.position) )
				   playerHit = p; }
			else   playerHit = p;
	}}
	void ChooseEarliestNode(GamePlayer p, Node n){
		// Nodes count only while no player has been found and the hit itself has no player; among
		// them, the node earliest along its path wins.
		if (    p == null
		     && playerHit == null
		     && n != null) {
			if (  nodeHit != null ) {
				if ( n.pathDistance < nodeHit.pathDistance )
				   nodeHit = n; }
			else   nodeHit = n;
	}}
	bool IsACloser (Vector3 Origin, Vector3 A, Vector3 B) {
		return  (Origin - A).sqrMagnitude < (Origin - B).sqrMagnitude;}

	void setCurrentPlayer () {
		if (playerHit != null)
			currentPlayer = playerHit;
		else if (nodeHit != null)
			currentPlayer = nodeHit.path.player;
	}

	void createPathIfNeeded(){
		if( currentPlayer.path == null )
			currentPlayer.CreateNewPath();
	}

	void resetPathIfHitPlayer()   {
		if (playerHit != null)
			PathManager.ResetTheWholePath(playerHit.path);
	}
	
	void resetPathIfHitOnlyNode() {
		if (  nodeHit != null && playerHit == null
		   ) PathManager.ResetPathFromNode(nodeHit.path,nodeHit.idx);
	}
	
	void endDraw(){
		if (isStillDrawing) {
			isStillDrawing = false;
			EventManager.RaiseDrawingEnded(currentPlayer);
			C.simTime = currentPlayer.path.pathDuration;
			Stage.i.CheckForWin();
			currentPlayer = null;
		}
	}
}
