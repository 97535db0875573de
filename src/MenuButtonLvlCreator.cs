using UnityEngine;

public class MenuButtonLvlCreator : MonoBehaviour {

	public void CreateLevelButtons(int worldNumber)
	{
		//refresh the data on the world's level lock settings
		Settings.RefreshWorldStarsCollected();
		Settings.RefreshAllGates();
		foreach (var kp in Settings.levels)
		{
			// A negative loading order keeps a level off the menu. Only this world's levels get
			// buttons.
			if(kp.Value.LevelLoadingOrder <= -1 || kp.Key.world != worldNumber)
				continue;
			Transform newButtonTrans = ((GameObject)Instantiate(C.i.LevelButtonPrefab)).transform;
			newButtonTrans.parent = transform;
			//calculare where the new button needs to go according to the global level settings
			float x = (kp.Value.LevelLoadingOrder%C.MenuXGridQty)*C.MenuXGridSpacing;
			float y = - Mathf.FloorToInt((kp.Value.LevelLoadingOrder/C.MenuXGridQty))*C.MenuYGridSpacing;
			// Shifts the grid so its cells are centred on the parent.
			x += -(C.MenuXGridQty/2f) * C.MenuXGridSpacing + C.MenuXGridSpacing/2f;
			y += (C.MenuYGridQty /2f) * C.MenuYGridSpacing - C.MenuYGridSpacing/2f;
			newButtonTrans.localPosition = new Vector3(x,y,0);
			newButtonTrans.rotation = Quaternion.identity;
			//after transform all set lets getr the level button componnent to give the button the right level settings
			LevelButton lb = 	newButtonTrans.GetComponent<LevelButton>();
			lb.LvlSettings = kp.Value;
			//open the first level in case its the first time loading the world/game
			if(kp.Value.LevelLoadingOrder == 0)
				lb.isLevelOpen = true;
			//let it know it is ready to go and initilize itself
			lb.InitButton();
		}
	}
}
