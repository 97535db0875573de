/*
 * Reacts to trigger contacts with objects carrying a PropertyList. Entering applies color lasers,
 * stars and exits, staying pushes movable objects while the player is pushing, and leaving an exit
 * undoes the exit state. Each callback first looks for the list in the collider's object or
 * children, then up its parents, and stores it in plist for the helpers.
 */
using UnityEngine;
public class PlayerCollisions : MonoBehaviour {
	GamePlayer player;
	PropertyList plist;

	void Start() {
		player = transform.root.GetComponentInChildren<GamePlayer>();
	}

	void OnTriggerEnter(Collider col) {
		findPlistInColliderOrRoot(col);
		if( plist != null ) {
			resolveCollision();
			ifCollidedWithExit();
	}	}

	void OnTriggerStay (Collider col) {
		findPlistInColliderOrRoot (col);
		if( plist != null )
			tryToPush();
	}
	void OnTriggerExit (Collider col) {
		findPlistInColliderOrRoot (col);
		if( plist != null )
			ifLeftTheExit();
	}
	
	void findPlistInColliderOrRoot(Collider col) {
		plist  = col.transform.GetComponentInChildren<PropertyList>();
		if (plist == null)
			searchPlistUpTree(col);
	}
	
	void resolveCollision () {
		ifCollidedWithColorLaser ();
		ifCollidedWithStar();
	}

	void tryToPush(){
		if( plist.moovable && player.pushing ) {
			Vector3 pushing = (plist.transform.position - transform.position).normalized;
			pushing.Scale(plist.moovableMask);
			// The masked direction is mapped through the object's local-to-world matrix before the
			// object moves by C.gluonPushingForce.
			pushing = plist.transform.localToWorldMatrix * pushing;
			plist.transform.position += pushing * C.gluonPushingForce;
	}	}

	void ifCollidedWithExit(){
		if( plist.isExit ) {
			player.isInExit = true;
			player.path.pathRenderer.ShowUnderPath();
	}	}
	
	void ifLeftTheExit(){
		if( plist.isExit ) {
			player.isInExit = false;
			player.path.pathRenderer.HideUnderPath();
	}	}

	void pathTouchedExit(){
		if (plist.isExit)
			C.currStage.PlayersPathTouchedExit();
	}

	void ifCollidedWithColorLaser(){
		if (plist.coloring)
			player.ChangePlayerColor( plist.triggeredColor );
	}
	void ifCollidedWithStar(){
		if (plist.isStar)
			plist.transform.GetComponent<StarCollectable>().Collect( player );
	}

	void searchPlistUpTree(Collider col) {
		// Starts at the parent and stops at the first PropertyList found or at the root.
		for( Transform parent = col.transform.parent ;
		              plist == null && parent != null ;
		              parent = parent.parent
		   ) {
			plist = parent.GetComponent<PropertyList>();
		}
	}
}
