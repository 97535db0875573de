using UnityEngine;

/// <summary>
/// Flags that tell paths and characters what an object is: wall, coloured laser, exit, star or
/// movable block.
/// </summary>
public class PropertyList : MonoBehaviour {
	#region inspector properties
	public bool			undrawable;
	public PlayerColor	triggeredColor;
	public bool			moovable;
	public Vector3		moovableMask;
	public bool			isExit;
	public bool			coloring;
	public bool			isStar;
	#endregion
}
