/*
 * Places time labels along a path and pools them by label time. CreateLabels attaches a stamp
 * under the last node for each due time and keys it in path.stamps. DisableDeletedStamps hides
 * stamps later than a cut, so a redraw reuses the stamp with the same key.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Manages path time stamp labels
/// </summary>
public class TimeStampsMng {
	public static void CreateLabels(PlayerPath path) {
		InitStampsIfNeeded (path);
		// Adds every label time that the new node's step passes, each on that step. beforeLast
		// must not already hold a stamp.
		while (shouldCreateNewTimeStamp (path)
			&& path.beforeLast           .GetComponentInChildren<TimeStamp>() == null  ) {
			TimeStamp timeStamp  		= AllocateNewStampFromPool (path);
			timeStamp.init(path.nextTimeStampAt, path.beforeLast, path.lastNode);
			timeStamp.transform.parent  = path.lastNode.transform;
			path.nextTimeStampAt    	+= C.TimeStampsIntervals;
	}	}

	static TimeStamp AllocateNewStampFromPool(PlayerPath path) {
		TimeStamp timeStamp;
		// Example: interval 1 with stamps 1, 2 and 3 cut at 1.5 hides 2 and 3; redrawing past 2
		// reactivates stamp 2 instead of instantiating one.
		if (path.stamps.ContainsKey(path.nextTimeStampAt)) {
			timeStamp = path.stamps[path.nextTimeStampAt];
			timeStamp.gameObject.SetActive(true);}
		else {
			GameObject timeStampG = Object.Instantiate(path.player.prefabTimeStamp) as GameObject;
			timeStamp  = timeStampG.GetComponent<TimeStamp>();
			path.stamps.Add(path.nextTimeStampAt, timeStamp);
		}
		return timeStamp;
	}

	public static void DisableDeletedStamps(PlayerPath path, float t) {
		foreach (KeyValuePair<float, TimeStamp> oneTimeStamp in path.stamps)
			if (oneTimeStamp.Value.time > t) {
				oneTimeStamp.Value.gameObject.SetActive(false);
				oneTimeStamp.Value.transform.parent = path.nodesHolder;
	}	}

	static void InitStampsIfNeeded(PlayerPath path) {
		if (path.stamps == null)
			path.stamps = new Dictionary<float, TimeStamp>();
	}
	public static bool shouldCreateNewTimeStamp(PlayerPath path) {
		// Strictly greater: a node exactly at the stamp time does not create it.
		return path.lastNode.pathTime > path.nextTimeStampAt;
}	}
