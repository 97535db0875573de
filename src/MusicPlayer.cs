using UnityEngine;

/// <summary>
/// Plays the music clip of this object's AudioSource. Sits on the Persistency object, which
/// survives level loads.
/// </summary>
public class MusicPlayer : MonoBehaviour {
	public static MusicPlayer i;

	public bool muted;

	#region MonoBehaviour methods
	void Awake(){
		i = this;
		DontDestroyOnLoad(gameObject);
	}
	void Start(){
		if(!muted)
			audio.Play();
	}
	#endregion

	public void StopMusic(){
		audio.Stop();
	}
}
