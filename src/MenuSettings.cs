/*
 * Instantiates the GameController prefab when the scene has no C component.
 */
using UnityEngine;

public class MenuSettings : MonoBehaviour {


	public GameObject GameController;

	void Awake ()
	{
		if(FindObjectOfType(typeof(C)) == null)
		{
			Instantiate(GameController);
		}
	}
}
