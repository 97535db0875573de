/*
 * Opens the popup's current gate and marks the next level open for every level in that gate's
 * world, then refreshes the menu and raises a cancel click.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugUnlockGate : MonoBehaviour {

	void OnMouseUpAsButton()
	{
		MenuPopup.i.currGate.OpenGate();
		foreach(KeyValuePair<LevelNumber, LevelSettings> level in Settings.levels)
			if (level.Key.world == MenuPopup.i.currGate.WorldId) 
				SaveManager.SetNextLevelOpen(level.Value.LevelNumber);
		EventManager.RaiseRefreshMenu();
		EventManager.RaiseClickCancel();
	}
}
