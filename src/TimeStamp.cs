/*
 * Places a time label on the path segment between two nodes, at the point where travel time equals
 * its time. init stores the nodes, writes the text and positions it; each drawing end for the same
 * player repositions it from the nodes' current times.
 */
using UnityEngine;

public class TimeStamp : MonoBehaviour {
		public PlayerPath			path;
		public Node					fromNode;
		public Node					toNode;
		public float 				time;
		private TextMesh[]			text;

		public Vector3 		pos {
			get {
				return transform.position;
			}
			set {
				transform.position	= value;
			}
		}
		
		#region MonoBehaviour methods
	void OnEnable(){
		EventManager.DrawingEnded += RecalcPosition;
	}
	void OnDisable(){
		EventManager.DrawingEnded -= RecalcPosition;
	}
	#endregion
		
		#region public methods
		public void init(float pTime, Node pFromNode, Node pToNode){
			path						= pFromNode.path;
			fromNode					= pFromNode;
			toNode 						= pToNode;
			text						= GetComponentsInChildren<TextMesh>();
			
			time						= pTime;
			if(text.Length > 0){
				foreach(TextMesh t in text)
					t.text 					= time.ToString(C.timeStampFormat);
			}
			
			RecalcPosition(path.player);
		}
		#endregion
		
		#region observer methods
		private void RecalcPosition(GamePlayer player){
			if(player == path.player){
				// Example: from-node time 2, to-node time 4 and label time 3 give 0.5, halfway
				// between them; the value is not clamped, so times outside the segment land beyond
				// it.
				float lerpX					= (time - fromNode.pathTime)/(toNode.pathTime - fromNode.pathTime);
			
				transform.position			= fromNode.pos + (toNode.pos - fromNode.pos) * lerpX;
				transform.rotation			= Quaternion.identity;
			}
		}
		#endregion

		#region public methods
		public void DisableRenerers() {
			C.DisableAllChildRenderers(transform);
		}
		#endregion
}
