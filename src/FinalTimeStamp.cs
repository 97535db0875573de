/*
 * Shows a time as text whose child renderers start hidden; the enable and disable calls act only
 * when the flag changes, so repeats do nothing.
 */
using UnityEngine;

public class FinalTimeStamp : MonoBehaviour {

    public TextMesh text;
    public bool ftsEnabled = true;
		
	public void Awake() {
		C.DisableAllChildRenderers(transform);
		ftsEnabled  = false;
	}
	
	public void UpdateTime(float time) {
		text.text = time.ToString(C.timeStampFormat);
	}
	
	public void DisableFinalTimeStamp() {
		if(ftsEnabled) {
			C.DisableAllChildRenderers(transform);
			ftsEnabled = false;
		}
	}
	
	public void EnableFinalTimeStamp() {
		if(!ftsEnabled) {
			C.EnableAllChildRenderers(transform);
			ftsEnabled = true;
		}
	}
}
