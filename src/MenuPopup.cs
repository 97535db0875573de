/*
 * Drives one persistent popup window that slides between an off-screen StartPos and an on-screen
 * EndPos, showing a soft-gate, hard-gate or message panel. EventManager events pick the panel and
 * the target. Update eases the window toward the target and raises FinishOSFTrans on arrival,
 * which MenuOSFController uses to leave its transition state. The static i field holds the latest
 * instance.
 */
using UnityEngine;

public class MenuPopup : MonoBehaviour {

	public enum State {Idle, Trans};
	public State state;

	Vector3 targetPos;
	Vector3 StartPos = Vector3.up*1700 + Vector3.back*300;
	Vector3 EndPos = Vector3.back*300;
	float TransSpeed = 10;

	public GameObject SoftGate;
	public GameObject HardGate;
	public GameObject Msgpopup;
	public TextMesh MsgText;
	public TextMesh SoftGateStarLabel;
	public GameObject OKButton;
	public GameObject InviteButton;
	public GameObject ShareButton;
	public GameObject NoAdsButton;
	public TextMesh AllOpenPrice;
	public TextMesh WorldOpenPrice;
	public TextMesh NoAdsPrice;

	public Gate currGate;

	public static MenuPopup i;

	void Awake ()
	{
		i = this;
		transform.position = StartPos;
		DontDestroyOnLoad(gameObject);
	}

	void OnEnable ()
	{
		EventManager.GateOSF += StartGateTrans;
		EventManager.PopUpOSF += ShowPopupOSF;
		EventManager.DialogOSF += ShowDialogOSF;
		EventManager.ClickCancel += LogCancelGate;
	}

	void OnDisable ()
	{
		EventManager.GateOSF -= StartGateTrans;
		EventManager.PopUpOSF -= ShowPopupOSF;
		EventManager.DialogOSF -= ShowDialogOSF;
		EventManager.ClickCancel -= LogCancelGate;
	}

	void StartGateTrans (Gate gate)
	{
		switch(gate.Type)
		{
			case Gate.GateType.Soft:
				StartSoftTrans(gate);
				break;
			case Gate.GateType.Hard:
				StartHardTrans(gate);
				break;
		}
	}

	void Update ()
	{
		UpdateWindowPos();
	}

	void UpdateWindowPos ()
	{
		if(state == State.Trans)
		{
			// Each frame covers the fraction C.deltaTime * TransSpeed of the remaining gap, so if
			// that product is 0.1 the window closes 10% of the distance per frame.
			transform.position = Vector3.Lerp(transform.position, targetPos, C.deltaTime * TransSpeed);
			// Arrival is a squared distance under 2, about 1.41 units; the position is left where
			// it is, not snapped to the target.
			if((transform.position-targetPos).sqrMagnitude<2)
			{
				state = State.Idle;
				EventManager.RaiseFinishOSFTrans();
			}
		}
	}

	void StartSoftTrans (Gate gate)
	{
		// Gate requests are accepted only while Idle, so one arriving during a slide is dropped.
		if(state != State.Idle)
			return;
		ResetPopup();
		SoftGate.SetActive(true);
		state = State.Trans;
		targetPos = EndPos;
		// The "00" format pads to two digits, so 7 of 12 stars shows 07/12.
		SoftGateStarLabel.text = Settings.StarsCollected.ToString("00") + "/" + gate.StarsNeeded.ToString("00");
		currGate = gate;
	}

	void StartHardTrans (Gate gate)
	{
		if(state != State.Idle)
			return;
		ResetPopup();
		HardGate.SetActive(true);
		NoAdsButton.SetActive(!Settings.NoAds);
		state = State.Trans;
		targetPos = EndPos;
		currGate = gate;
		UpdatePriceStrings();
	}

	void UpdatePriceStrings ()
	{
		// Without an in-app id the world price text keeps whatever it showed before.
		if(!string.IsNullOrEmpty(currGate.InAppId))
		{
			WorldOpenPrice.text = Unibiller.GetPurchasableItemById(currGate.InAppId).localizedPriceString;
		}
		AllOpenPrice.text = Unibiller.GetPurchasableItemById(C.BuyAllPurchId).localizedPriceString;
		NoAdsPrice.text = Unibiller.GetPurchasableItemById(C.NoAdsPurchId).localizedPriceString;
	}

	public void StartTransOut ()
	{
		state = State.Trans;
		targetPos = StartPos;
	}
	void LogCancelGate ()
	{
		if(currGate!=null)
		{
			// Cancels are logged only for gate panels, not for message popups.
			if(HardGate.activeInHierarchy || SoftGate.activeInHierarchy)
			{
				Analytics.LogGateCancelled(currGate);
			}
		}
	}
	public void ShowPopupOSF (string msg)
	{
		ResetPopup();

		// Slides in only when more than 1 unit from EndPos; if the popup is already showing, only
		// the content changes.
		if((transform.position-EndPos).sqrMagnitude>1f)
		{
			state = State.Trans;
			targetPos = EndPos;
		}
		Msgpopup.SetActive(true);
		OKButton.SetActive(false);
		MsgText.text = msg;
	}
	void ShowDialogOSF (string msg)
	{
		ResetPopup();
		if((transform.position-EndPos).sqrMagnitude>1f)
		{
			state = State.Trans;
			targetPos = EndPos;
		}
		Msgpopup.SetActive(true);
		OKButton.SetActive(true);
		MsgText.text = msg;
	}
	void ResetPopup ()
	{
		SoftGate.SetActive(false);
		HardGate.SetActive(false);
		Msgpopup.SetActive(false);
	}


}
