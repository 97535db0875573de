/*
 * Turns a release on a popup button into the EventManager event named by its Type; listeners such
 * as MenuOSFController decide what happens next.
 */
using UnityEngine;

public class MenuPopupButton : MonoBehaviour {

	public enum Type {Share,Invite,UnlockEpisode,UnlockAllEpisodes,Restore,RemoveAds,Close,StarsCheat,OK}
	public Type type;

	/// <summary>
	/// Unity calls OnMouseUp when the mouse is released after being pressed on this object's
	/// collider.
	/// </summary>
	void OnMouseUp ()
	{
		switch(type)
		{
		case Type.Share:
			EventManager.RaiseClickShareUnlock();
			break;
		case Type.Invite:
			EventManager.RaiseClickInviteUnlock();
			break;
		case Type.UnlockEpisode:
			EventManager.RaiseClickEpisodeUnlock();
			break;
		case Type.UnlockAllEpisodes:
			EventManager.RaiseClickAllEpisodeUnlock();
			break;
		case Type.Restore:
			EventManager.RaiseClickRestore();
			break;
		case Type.RemoveAds:
			EventManager.RaiseClickRemoveAdsUnlock();
			break;
		case Type.Close:
			EventManager.RaiseClickCancel();
			break;
		case Type.StarsCheat:
			EventManager.RaiseStarGateCheat();
			break;
		case Type.OK:
			EventManager.RaiseClickOK();
			break;
		}
	}
}
