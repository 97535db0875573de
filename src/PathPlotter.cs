/*
 * Decides where, if anywhere, a dragged touch adds a node to one player's path. Each
 * TryToAddNewNodeToPath call resets the violation and computes the step from the last node, then
 * either places the first node at the player, only moves the player when the step is too short,
 * shows an invalid line when a blocked step is long, or places a clipped node when the step is
 * clear. The newNodePos setter keeps dirToNewNode in step with every position change, which the
 * clipping steps rely on.
 */
using UnityEngine;
/// <summary>
/// Validate and place nodes into the level grid
/// </summary>
public class PathPlotter {
		PlayerPath currPath;
		AutoHider invalidAutoHider;

		Vector3 _newNodePos;

		Vector3 lastNodePos;
		Vector3 dirToNewNode;
		Vector3 origNewNodePos;
		
		RaycastHit  currHit;
		InvalidType currViolation;

		string AutoNodeSource;

		public PathPlotter (PlayerPath path) {
			currPath = path;
		}

		Vector3 newNodePos {
			get{ return _newNodePos; }
			set {
				_newNodePos = value;
				if( !currPath.isEmpty )
					dirToNewNode = value - currPath.lastNode.pos;
		}}

		public void TryToAddNewNodeToPath(Vector3 pNewNodePos) {
			currViolation = InvalidType.none;
			newNodePos = pNewNodePos;
			origNewNodePos = pNewNodePos;
			AutoNodeSource = string.Empty;

			if (!currPath.isEmpty) {
				lastNodePos = currPath.lastNode.pos;				dirToNewNode = newNodePos - lastNodePos;
			}
			
			// first node ever
			if( currPath.isEmpty ) {
				// The first node goes at the player's root position, not at the touch point.
				newNodePos = currPath.player.transform.root.position;
				placeNode();
				return; }
			
			checkIfTooClose();
			if( nodeTooClose ) {
				currPath.player.MovePlayer(pNewNodePos);
				return; }
			
			// A blocked step no longer than C.autoNodeMaxDistance matches neither branch below and
			// adds nothing.
			ValidateNodePos();
			if( nodeInvalid && invalidNodeTooFarAway ) {
				currPath.pathRenderer.ShowInvalidPath(lastNodePos, origNewNodePos);
				return; }

			if( nodeValid ) {
				currPath.player.MovePlayer(newNodePos);
				// Order matters: the distance clip moves newNodePos, which recomputes
				// dirToNewNode, so the stage-time clip measures the shortened step.
				ClipNewNodePosToMaxDist();
				ClipNewNodeposToStageTime();
				placeNode();
			}
		}
		
		void ClipNewNodeToMaxTurn() {
			if (currPath.nodes.Count < 2) return;  // we need at least one valid node ahead of us
			Vector3 thisToLast = currPath.lastNode.pos - currPath.beforeLast.pos;

			float Angle = 1f;
			if( (   ( Vector3.Dot(thisToLast, dirToNewNode) < Angle ) )
			    && invalidNodeTooFarAway )
			{
				Debug.DrawRay(currPath.lastNode.pos, dirToNewNode, Color.red, 4f);

				// RotateTowards turns the last segment's direction toward the new step by at most
				// 1 radian, and the result is scaled to C.minDistanceBetweenNodes.
				Vector3 newThisToNew =
					Vector3.RotateTowards(
						thisToLast.normalized,
						dirToNewNode.normalized,
						Angle,
						1f
					) * C.minDistanceBetweenNodes;

				newNodePos = currPath.lastNode.pos + newThisToNew;

				Debug.DrawRay(currPath.lastNode.pos, newThisToNew, Color.green, 4f);
		} }

		void ClipNewNodePosToMaxDist() {
			// With minDistanceBetweenNodes 1 and catchUpSpeedMultiplier 3, a step of length 5 is
			// cut to 3 along the same direction.
			float maxDist = C.minDistanceBetweenNodes * C.catchUpSpeedMultiplier;
			if ( dirToNewNode.magnitude > maxDist) {
				newNodePos = currPath.lastNode.pos + dirToNewNode.normalized * maxDist;
				AutoNodeSource = "~CatchUpAutoNode";
		}	}

		void ClipNewNodeposToStageTime() {
			// Example: last pathTime 9, step 3 and speed 1 give 12; with StageTime 10 the node is
			// put 1 unit out, where time reaches exactly 10.
			float simTimeAfterAddingThisNode = currPath.lastNode.pathTime + dirToNewNode.magnitude / currPath.player.speed;

			if ( simTimeAfterAddingThisNode > Stage.i.StageTime) {
				newNodePos = currPath.lastNode.pos + dirToNewNode.normalized * (currPath.player.speed * (Stage.i.StageTime - currPath.lastNode.pathTime));
				AutoNodeSource = "~TimeOutAutoNode";
		}	}
		
		
		// Validations ----------------------------------------------
		
		void ValidateNodePos() {
			currViolation = InvalidType.none;

			RaycastHit[] hits = Physics.SphereCastAll (lastNodePos, C.autoNodeMargin, dirToNewNode, dirToNewNode.magnitude);
				assignFirstRCHitToCurrHit (hits);

			// A violation stays set once any hit causes it; the loop then stops at the first hit
			// nearer the last node than currHit and keeps that hit in currHit.
			foreach( RaycastHit hit in hits ){
				checkIfCrossedPath (hit);
				CheckIfCrossedPlayer (hit);
				CheckIfCrossedWall (hit);

				if( nodeInvalid && isTheHitCloser(hit) ) {
						currHit = hit;
						break;
		}	}	}

		// distance validations --------

		void checkIfTooClose() {
			if (dirToNewNode.magnitude < C.minDistanceBetweenNodes) 
				currViolation = InvalidType.TooClose;
		}
		
		// collision validations ------------
		
		void checkIfCrossedPath(RaycastHit hit) {
			Node it = hit.collider.transform.GetComponent<Node>();
			
			if (it != null) {
				bool hitOtherPath = currPath != it.path;
				// Example: last node idx 20 and threshold 3 make own nodes below idx 17 block,
				// while 17 to 20, the newest segments, are ignored.
				bool areHittingOldNodesOnOurOwnPath = it.idx  <  currPath.lastNode.idx - C.pathSelfCollisionThreshold;
				bool hitOldNodesInSamePath = currPath == it.path && areHittingOldNodesOnOurOwnPath;
				
				if(hitOtherPath || hitOldNodesInSamePath)
					currViolation = InvalidType.CrossPath;
			}
		}
		void CheckIfCrossedPlayer(RaycastHit hit) {
			GamePlayer p = hit.transform.GetComponent<GamePlayer>();
			if( p != null && p != currPath.player)
				currViolation = InvalidType.CrossPlayer;
		}
		void CheckIfCrossedWall(RaycastHit hit) {
			PropertyList pl = C.GetComponentInParents<PropertyList>(hit.collider.transform);

			// A wall blocks when it is undrawable or when its triggered color differs from the
			// player's color.
			if (pl != null && (
				pl.undrawable || pl.triggeredColor != currPath.player.color) )
				currViolation = InvalidType.CrossWall;
		}
		
		void seekAndSetAutoNodePos() {
			Plane intersectionPlane = new Plane(currHit.normal, currHit.point);
			float enter = 0.0f;
			intersectionPlane.Raycast(new Ray(lastNodePos, dirToNewNode), out enter);		
			// The node goes where the step's ray meets the hit surface's plane, pushed off it by
			// C.autoNodeMargin along the normal.
			newNodePos = lastNodePos + dirToNewNode.normalized *enter + currHit.normal*C.autoNodeMargin;
			dirToNewNode = newNodePos - lastNodePos;
		}

		void placeNode() {
			PathManager.AddNodeToPath(currPath, newNodePos, AutoNodeSource);
		}

		void assignFirstRCHitToCurrHit(RaycastHit[] hits){
			if( hits.Length > 0 )
				currHit = hits[0];		
		}
		
		// Helper Bools -----------------
		bool nodeTooClose { get { return currViolation == InvalidType.TooClose; } }
		bool nodeValid { get { return currViolation == InvalidType.none; } }
		bool nodeInvalid { get { return !(currViolation == InvalidType.none); } }
		
		bool invalidNodeTooFarAway { get { return (                     lastNodePos - newNodePos).magnitude > C.autoNodeMaxDistance; } }
		
		
		bool isTheHitCloser(RaycastHit hit) {
			return 
				(( hit.point     - lastNodePos ).sqrMagnitude
				 < (currHit.point- lastNodePos ).sqrMagnitude); }

		enum InvalidType { none, TooClose, CrossPath, CrossPlayer, CrossWall }
}
