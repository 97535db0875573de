using UnityEngine;

/// <summary>
/// Counts the stars collected in the current level.
/// </summary>
public class StarParker : MonoBehaviour {
	public static StarParker i;

	public int StarsParked;

	void Awake(){
		i = this;
	}
}
