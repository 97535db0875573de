/*
 * The events are grouped into stage progress, path drawing, the level menu and the gate popup.
 * Their payloads are the drawing player, a time and transform, a level button, a gate or a message
 * string. Listeners run in the order they subscribed, inside the raising call, so a raise returns
 * only after each listener has run. Because the events are static, a handler stays attached across
 * scene loads until it is removed.
 */
using UnityEngine;
using System;

/// <summary>
/// Static events that join the game's parts. Listeners add themselves in OnEnable and leave in
/// OnDisable; a raise with no listener does nothing.
/// </summary>
public static class EventManager {
	#region Stage
	public static event Action LateStart;
	public static void RaiseLateStart() { if(LateStart != null) LateStart(); }

	public static event Action StageTransIn;
	public static void RaiseStageTransIn() { if(StageTransIn != null) StageTransIn(); }

	public static event Action StageStart;
	public static void RaiseStageStart() { if(StageStart != null) StageStart(); }

	public static event Action StageEnd;
	public static void RaiseStageEnd() { if(StageEnd != null) StageEnd(); }

	public static event Action StageTransOut;
	public static void RaiseStageTransOut() { if(StageTransOut != null) StageTransOut(); }

	public static event Action<float> SimTimeChanged;
	/// <summary>
	/// The new simulation time is passed unchanged to every listener.
	/// </summary>
	public static void RaiseSimTimeChanged(float arg1) { if(SimTimeChanged != null) SimTimeChanged(arg1); }

	public static event Action PlayerTouchedExit;
	public static void RaisePlayerTouchedExit() { if(PlayerTouchedExit != null) PlayerTouchedExit(); }
	#endregion

	#region Drawing
	public static event Action<GamePlayer> DrawingStarted;
	public static void RaiseDrawingStarted(GamePlayer arg1) { if(DrawingStarted != null) DrawingStarted(arg1); }

	public static event Action<GamePlayer> DrawingEnded;
	public static void RaiseDrawingEnded(GamePlayer arg1) { if(DrawingEnded != null) DrawingEnded(arg1); }

	public static event Action<float, Transform> DeleteEventsOf;
	/// <summary>
	/// A time and a Transform are passed to each listener unchanged; which events go is up to the
	/// listeners.
	/// </summary>
	public static void RaiseDeleteEventsOf(float arg1, Transform arg2) { if(DeleteEventsOf != null) DeleteEventsOf(arg1, arg2); }
	#endregion

	#region Menu
	public static event Action<LevelButton> ButtonClicked;
	/// <summary>
	/// LevelButton raises this only from a button whose state is open.
	/// </summary>
	public static void RaiseButtonClicked(LevelButton arg1) { if(ButtonClicked != null) ButtonClicked(arg1); }

	public static event Action RefreshMenu;
	/// <summary>
	/// InappManager raises this after a completed purchase, and each enabled LevelButton then
	/// recomputes its lock, thumbnail and star count.
	/// </summary>
	public static void RaiseRefreshMenu() { if(RefreshMenu != null) RefreshMenu(); }

	public static event Action ShiftWorldLeft;
	public static void RaiseShiftWorldLeft() { if(ShiftWorldLeft != null) ShiftWorldLeft(); }

	public static event Action ShiftWorldRight;
	public static void RaiseShiftWorldRight() { if(ShiftWorldRight != null) ShiftWorldRight(); }

	public static event Action SwipeEnded;
	public static void RaiseSwipeEnded() { if(SwipeEnded != null) SwipeEnded(); }
	#endregion

	#region Popup
	public static event Action<Gate> GateOSF;
	/// <summary>
	/// LevelButton raises this with the gate of a locked level when it is clicked.
	/// </summary>
	public static void RaiseGateOSF(Gate arg1) { if(GateOSF != null) GateOSF(arg1); }

	public static event Action<string> PopUpOSF;
	public static void RaisePopUpOSF(string arg1) { if(PopUpOSF != null) PopUpOSF(arg1); }

	public static event Action<string> DialogOSF;
	/// <summary>
	/// InappManager passes "Purchase failed" or "Nothing to restore" here.
	/// </summary>
	public static void RaiseDialogOSF(string arg1) { if(DialogOSF != null) DialogOSF(arg1); }

	public static event Action FinishOSFTrans;
	public static void RaiseFinishOSFTrans() { if(FinishOSFTrans != null) FinishOSFTrans(); }

	public static event Action ClickCancel;
	public static void RaiseClickCancel() { if(ClickCancel != null) ClickCancel(); }

	public static event Action ClickOK;
	/// <summary>
	/// InappManager also raises this at the end of every completed purchase.
	/// </summary>
	public static void RaiseClickOK() { if(ClickOK != null) ClickOK(); }

	public static event Action ClickShareUnlock;
	public static void RaiseClickShareUnlock() { if(ClickShareUnlock != null) ClickShareUnlock(); }

	public static event Action ClickInviteUnlock;
	public static void RaiseClickInviteUnlock() { if(ClickInviteUnlock != null) ClickInviteUnlock(); }

	public static event Action ClickEpisodeUnlock;
	/// <summary>
	/// InappManager answers this by buying the InAppId of MenuPopup.i.currGate.
	/// </summary>
	public static void RaiseClickEpisodeUnlock() { if(ClickEpisodeUnlock != null) ClickEpisodeUnlock(); }

	public static event Action ClickAllEpisodeUnlock;
	/// <summary>
	/// InappManager answers the two store-wide buttons with the BuyAllPurchId and NoAdsPurchId
	/// items.
	/// </summary>
	public static void RaiseClickAllEpisodeUnlock() { if(ClickAllEpisodeUnlock != null) ClickAllEpisodeUnlock(); }

	public static event Action ClickRemoveAdsUnlock;
	public static void RaiseClickRemoveAdsUnlock() { if(ClickRemoveAdsUnlock != null) ClickRemoveAdsUnlock(); }

	public static event Action ClickRestore;
	/// <summary>
	/// InappManager answers this by resetting its restore count and asking Unibiller to restore
	/// transactions.
	/// </summary>
	public static void RaiseClickRestore() { if(ClickRestore != null) ClickRestore(); }

	public static event Action StarGateCheat;
	public static void RaiseStarGateCheat() { if(StarGateCheat != null) StarGateCheat(); }
	#endregion
}
