// Stand-in for the 2D Toolkit sprite classes: a sprite keeps its tint and its own scale.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
}

public class tk2dSprite : tk2dBaseSprite
{
}
