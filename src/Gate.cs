/*
 * Describes an unlock gate before a level and decides whether it is open. RefreshGate reads the
 * saved state first, then opens the gate on enough stars, a recorded purchase or the global
 * hard-gate unlock, saving through SaveManager. GateKey is a separate serializable key
 * description.
 */
using UnityEngine;

[System.Serializable]
public class Gate {

	public int WorldId;
	public int Level;
	
	public enum GateType {Soft, Hard};
	public GateType Type;

	public bool isOpen;
	//gate keys;
	public int StarsNeeded;
	public bool ShareNeeded;
	public bool InviteNeeded;
	public string InAppId;
	public string localisedPrice;

	//the refreh caches gate status on a Local Settings so I can deterimine if it open
	public void RefreshGate ()
	{
		isOpen = SaveManager.GetIsGateOpen(this);
		if(isOpen)
			return;
		// A StarsNeeded of 0 or less means no star key; with 12 needed and 15 collected the gate
		// opens.
		if(StarsNeeded > 0 && StarsNeeded <= Settings.StarsCollected)
		{
			OpenGate();
			return;
		}
		if(!string.IsNullOrEmpty(InAppId) && InappManager.Instance.initilasied)
		{
			int purchaseCount = InappManager.GetPurchaseCount(InAppId);
			// The localised price is cached only when the in-app manager is initialised, so it may
			// stay empty otherwise.
			localisedPrice = Unibiller.GetPurchasableItemById(InAppId).localizedPriceString;

			if(purchaseCount>0)
			{
				isOpen = true;
				SaveManager.SetGateOpen(this);
			}
		}
		if(Type == GateType.Hard && Settings.AllHardOpen)
		{
			OpenGate();
		}


	}

	public void OpenGate()
	{
		SaveManager.SetGateOpen(this);
		isOpen = true;
	}

	public override string ToString()
	{

		// With WorldId 2, Level 5, Hard and 12 stars this gives Gate|w=2:l=5:t=Hard:k[Stars=12];
		// TrimEnd drops the last key's comma.
		string returnString = "Gate|w=" + WorldId + ":l=" + Level + ":t=" + Type + ":k[";

		if(StarsNeeded>0)
			returnString += "Stars=" + StarsNeeded + ",";

		if(ShareNeeded)
			returnString += "Share,";

		if(InviteNeeded)
			returnString += "Invite,";

		return returnString.TrimEnd(',') + "]";
	}

	public LevelNumber LevelNumber {get{return new LevelNumber(WorldId, Level);}}
}

[System.Serializable]
public class GateKey {

	public enum KeyType {Stars, Like, Share, Buy};
	public KeyType Type;
	public int StarAmount;
	public float Price;

	public override string ToString ()
	{
		string sum = "{" + Type;

		if(StarAmount>0)
			sum += "|s=" + StarAmount;
		if(Price>0)
			sum += "|p=:" + Price;

		return sum + "}";
	}
}
