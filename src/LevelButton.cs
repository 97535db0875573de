using UnityEngine;

/// <summary>
/// One level in a world's menu grid. Locked while a closed gate stands on its level, else open
/// when it is the world's first level or saved open, else grey.
/// </summary>
public class LevelButton : MonoBehaviour {

	public LevelSettings LvlSettings;
	public bool isLevelOpen;
	public Analytics.LevelButonState state;

	public TextMesh NumberText;
	public TextMesh StarsText;
	public GameObject Lock;
	public SpriteRenderer Thumb;

	Gate gate;

	void OnEnable ()
	{
		EventManager.RefreshMenu += RefreshState;
	}

	void OnDisable ()
	{
		EventManager.RefreshMenu -= RefreshState;
	}

	/// <summary>
	/// Called by MenuButtonLvlCreator once LvlSettings and isLevelOpen are set.
	/// </summary>
	public void InitButton ()
	{
		NumberText.text = LvlSettings.LevelNumber.lvl.ToString();
		// The thumbnail is named after the level's scene.
		MenuWorldController.QueueLevelButtonToLoad(LvlSettings.SceneName, Thumb);
		RefreshState();
	}

	void RefreshState ()
	{
		// The gate comes first: the first level of a world is open and is where gates stand.
		gate = Settings.GetGate(LvlSettings.LevelNumber);
		if(gate != null && !gate.isOpen)
			state = Analytics.LevelButonState.locked;
		else if(isLevelOpen || SaveManager.GetIsLevelOpen(LvlSettings.LevelNumber))
			state = Analytics.LevelButonState.open;
		else
			state = Analytics.LevelButonState.grayed;
		Lock.SetActive(state == Analytics.LevelButonState.locked);
		Thumb.enabled = state == Analytics.LevelButonState.open;
		StarsText.text = SaveManager.GetStarsCollected(LvlSettings.LevelNumber).ToString();
	}

	void OnMouseUpAsButton ()
	{
		switch(state)
		{
		case Analytics.LevelButonState.open:
			EventManager.RaiseButtonClicked(this);
			break;
		case Analytics.LevelButonState.locked:
			Analytics.LogSelectLevel(LvlSettings.LevelNumber, state, gate);
			Analytics.LogGateOpened(gate, Analytics.GateOpenedSource.from_click);
			EventManager.RaiseGateOSF(gate);
			break;
		case Analytics.LevelButonState.grayed:
			Analytics.LogSelectLevel(LvlSettings.LevelNumber, state);
			break;
		}
	}
}
