using UnityEngine;

/// <summary>
/// Holds the game's sound effects and plays them through this object's AudioSource, unless the
/// music player is muted.
/// </summary>
public class Sound : MonoBehaviour {
	public static Sound i;

	#region inspector properties
	public AudioClip LaserColoring;
	public AudioClip RedPathViolation;
	public AudioClip SwitchTouch;
	public AudioClip BlueDoorOpen;
	public AudioClip BlueDoorClose;
	public AudioClip PlayerStageWin;
	#endregion

	void Awake(){
		i = this;
	}

	public static void Play(AudioClip clip){
		if(!MusicPlayer.i.muted)
			i.audio.PlayOneShot(clip);
	}
}
