/*
 * Tracks the menu's popup flow as a small state machine driven by EventManager events. A gate
 * click moves Menu to GatePopup. OK, Cancel or an unlock moves it to Transition and slides the
 * shared MenuPopup out, and the popup's finished-transition event returns it to Menu. Level
 * buttons load levels only while in Menu. Share and invite unlocks authenticate the social user
 * before opening the current gate.
 */
using UnityEngine;

public class MenuOSFController : MonoBehaviour {
	
	enum State {Menu, GatePopup, Transition};
	State state;

	MenuPopup menuPopup;
	Gate currGate;

	void Awake ()
	{
		// The popup survives scene loads, so a return to the menu reuses it.
		menuPopup = MenuPopup.i ? MenuPopup.i : ((GameObject)Instantiate(C.i.MenuPopUpPrefab)).GetComponent<MenuPopup>();
	}

	void OnEnable ()
	{
		EventManager.GateOSF += GateClick;
		EventManager.ButtonClicked += ButtonClicked;
		EventManager.FinishOSFTrans += FinishOSFTransition;
		EventManager.ClickCancel += RemovePopup;
		EventManager.ClickOK += RemovePopup;
		EventManager.StageStart += GatetoPopupOnMenuShow;
		EventManager.StarGateCheat += RemoveAndOpen;
		EventManager.ClickShareUnlock += ShareUnlock;
		EventManager.ClickInviteUnlock += InviteUnlock;
	}

	void OnDisable ()
	{
		EventManager.GateOSF -= GateClick;
		EventManager.ButtonClicked -= ButtonClicked;
		EventManager.FinishOSFTrans -= FinishOSFTransition;
		EventManager.ClickCancel -= RemovePopup;
		EventManager.ClickOK -= RemovePopup;
		EventManager.StageStart -= GatetoPopupOnMenuShow;
		EventManager.StarGateCheat -= RemoveAndOpen;
		EventManager.ClickShareUnlock -= ShareUnlock;
		EventManager.ClickInviteUnlock -= InviteUnlock;
	}

	void GateClick (Gate gate)
	{
		// Clicks on other gates are ignored while a popup is up or moving.
		if(state != State.Menu)
			return;
		state = State.GatePopup;
		currGate = gate;
	}

	void RemoveAndOpen ()
	{
		// OpenGate saves the open state, so RefreshGate reads it back as open; RefreshMenu makes
		// the world menu recount stars.
		currGate.OpenGate();
		currGate.RefreshGate();
		EventManager.RaiseRefreshMenu();
		RemovePopup();
	}

	void ShareUnlock ()
	{
		Analytics.LogFBShare(currGate.LevelNumber);
		Social.localUser.Authenticate(SocialAnswered);
	}

	void InviteUnlock ()
	{
		Analytics.LogFBInviteFriends(currGate.LevelNumber);
		Social.localUser.Authenticate(SocialAnswered);
	}

	void SocialAnswered (bool success)
	{
		// Opens only once the player is signed in to the social platform.
		if(success)
			RemoveAndOpen();
		else
			EventManager.RaisePopUpOSF("Not signed in");
	}

	void RemovePopup ()
	{
		state = State.Transition;
		menuPopup.StartTransOut();
	}

	void FinishOSFTransition ()
	{
		// The popup also raises FinishOSFTrans when it finishes sliding in; only a pending
		// slide-out returns the state to Menu.
		if(state == State.Transition)
		{
			state = State.Menu;
		}
	}

	void ButtonClicked (LevelButton button)
	{
		if(state != State.Menu)
			return;

		Analytics.LogSelectLevel(button.LvlSettings.LevelNumber,Analytics.LevelButonState.open);

		LevelLoader.BeginLevelLoading(button.LvlSettings, false);

	}

	private void GatetoPopupOnMenuShow ()
	{
		if(Settings.GateToPopupOnMenu!=null)
		{
			EventManager.RaiseGateOSF(Settings.GateToPopupOnMenu);
			// Cleared after raising so the queued gate pops up only once.
			Settings.GateToPopupOnMenu = null;
		}
	}
}
