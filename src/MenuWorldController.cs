/*
 * Shows the level-button menus of three neighbouring worlds in fixed slots: previous at x -2300,
 * current at 0 and next at 2300. Each world is eased toward its slot every frame. Swipe events
 * rotate the slots: the world leaving on the far side is destroyed, a new neighbour is built in
 * its slot, and the menu level saved by SaveManager moves with the swipe. It also loads level
 * thumbnails queued by buttons, one per frame, and shows the collected-star count.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuWorldController : MonoBehaviour {

	public Transform prevWorldTrans;
	public Transform currWorldTrans;
	public Transform nextWorldTrans;
	Vector3 prevPos = new Vector3(-2300,0,2);
	Vector3 currPos = new Vector3(0,0,2);
	Vector3 nextPos = new Vector3(2300,0,2);
	float WoldHorDist = 2000;
	float swipeSpeed = 3;



	public TextMesh StarsOSF;

	public LevelNumber CurrLevelNum;



	public static MenuWorldController Instance;
	static Dictionary<string, SpriteRenderer> thumbLoadingQueue;

	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{
		//copy the curr setting from local settings to the menu settings because the world didnt max
		CurrLevelNum = SaveManager.GetNextMenuLevel();
		// Start builds from the saved menu level; a neighbour outside the valid worlds comes back
		// null and its slot stays empty.
		prevWorldTrans = CreateWorldMenu(CurrLevelNum.world-1);
		currWorldTrans = CreateWorldMenu(CurrLevelNum.world);
		nextWorldTrans = CreateWorldMenu(CurrLevelNum.world+1);
		if(prevWorldTrans)
			prevWorldTrans.position = prevPos;
		if(nextWorldTrans)
			nextWorldTrans.position = nextPos;
		RefreshStars();
	}

	void OnEnable ()
	{
		EventManager.ShiftWorldLeft += ShiftWorldLeft;
		EventManager.ShiftWorldRight += ShiftWorldRight;
		EventManager.RefreshMenu += RefreshStars;

	}

	void OnDisable ()
	{
		EventManager.ShiftWorldLeft -= ShiftWorldLeft;
		EventManager.ShiftWorldRight -= ShiftWorldRight;
		EventManager.RefreshMenu -= RefreshStars;
	}




	Transform CreateWorldMenu (int worldNumber)
	{
		// Valid world numbers run from 1 to worlds.Count-1; with Count 4, requests for 0 or 4
		// return null.
		if(worldNumber > Settings.worlds.Count-1 || worldNumber<1) //because we always have an empty world zero object for editer game first level sake
			return null;
		Transform newWorldMenuTrans = new GameObject().transform;
		newWorldMenuTrans.name = "World #" + worldNumber + " buttons";
		MenuButtonLvlCreator bc = newWorldMenuTrans.gameObject.AddComponent<MenuButtonLvlCreator>();
		bc.CreateLevelButtons(worldNumber);

		// A background prefab is optional; when Resources finds none the world has buttons only.
		GameObject wb = Resources.Load<GameObject>("MenuWorldBackground/" + Settings.worlds[worldNumber].BackgrndPrefabName);
		if(wb)
		{
			Transform newBgTrans = ((GameObject)Instantiate(wb)).transform;
			newBgTrans.parent = newWorldMenuTrans;
			newBgTrans.localPosition = Vector3.zero;
		}
		return newWorldMenuTrans;
	}

	void Update ()
	{
		UpdateWorldPositions(prevWorldTrans, prevPos);
		UpdateWorldPositions(currWorldTrans, currPos);
		UpdateWorldPositions(nextWorldTrans, nextPos);
		loadThumbFromQueue();

	}

	void UpdateWorldPositions (Transform world, Vector3 targetPos)
	{
		if(world && world.position != targetPos)
		{
			// Lerping by C.deltaTime * swipeSpeed eases each world in; a freshly built current
			// world moves from the origin to z 2.
			world.position = Vector3.Lerp(world.position, targetPos, C.deltaTime * swipeSpeed);
		}
	}

	void ShiftWorldRight ()
	{
		// No next world means the edge is reached, so the swipe does nothing.
		if(!nextWorldTrans)
			return;
		if(prevWorldTrans)
		{
			Destroy(prevWorldTrans.gameObject);
		}
		CurrLevelNum.world++;
		// The level resets to 0 and is saved, so the menu reopens on this world.
		CurrLevelNum.lvl = 0;
		SaveManager.SetNextMenuLevel(CurrLevelNum);
		prevWorldTrans = currWorldTrans;
		currWorldTrans = nextWorldTrans;
		nextWorldTrans = CreateWorldMenu(CurrLevelNum.world+1);
		if(nextWorldTrans)
			nextWorldTrans.position = nextPos;
		RefreshStars();
	}
	void ShiftWorldLeft ()
	{
		if(!prevWorldTrans)
			return;
		if(nextWorldTrans)
		{
			Destroy(nextWorldTrans.gameObject);
		}
		CurrLevelNum.world--;
		CurrLevelNum.lvl = 0;
		SaveManager.SetNextMenuLevel(CurrLevelNum);
		nextWorldTrans = currWorldTrans;
		currWorldTrans = prevWorldTrans;
		prevWorldTrans = CreateWorldMenu(CurrLevelNum.world-1);
		if(prevWorldTrans)
			prevWorldTrans.position = prevPos;
		RefreshStars();
	}
	void RefreshStars ()
	{
		//refresh the count of collected stars
		Settings.RefreshWorldStarsCollected();
		StarsOSF.text = Settings.StarsCollected.ToString("00") + "/270";
	}

	public static void QueueLevelButtonToLoad(string thumbName, SpriteRenderer sr)
	{
		// Created on first use. The first renderer queued for a name wins while it lives, so a
		// world rebuilt before its thumbnails loaded still gets them.
		if(thumbLoadingQueue == null)
			thumbLoadingQueue = new Dictionary<string, SpriteRenderer>();
		if(!thumbLoadingQueue.ContainsKey(thumbName) || thumbLoadingQueue[thumbName] == null)
			thumbLoadingQueue[thumbName] = sr;
	}

	private void loadThumbFromQueue ()
	{
		if(thumbLoadingQueue.Count>0)
		{
			// At most one entry is handled per frame, and returning right after Remove stops the
			// enumeration, which would otherwise fail once the dictionary changes.
			foreach(KeyValuePair<string, SpriteRenderer> pair in thumbLoadingQueue)
			{
				// Entries whose renderer has been destroyed are dropped without loading.
				if(pair.Key == null || pair.Value == null)
				{
					thumbLoadingQueue.Remove(pair.Key);
					return;
				}
				if(pair.Value.sprite != null)
				{
					pair.Value.sprite = Resources.Load<Sprite>("Thumbs/"+pair.Key);
				}
				thumbLoadingQueue.Remove(pair.Key);
				return;
			}
		}

	}
}
