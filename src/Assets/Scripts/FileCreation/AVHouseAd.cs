using UnityEngine;

/// <summary>
/// Serializable so Unity can show and save these fields when the type sits inside a component.
/// </summary>
[System.Serializable]
public class AVHouseAd
{
	public bool HD; //use the full resolution asset.
	public bool active; //is this advert active or not. 
	public bool defaultAd; // is this a defualt advert?
	public int  updateTime; //how long between advert changes.
	public float x; //card x location as percentage
	public float y; //card y location as a percentage
	public string slotId; // the id of the ad slot
	public string adURL; // the url that is opened when the ad is clicked
	public string imageURL; //the url for the game image, can be file or url?
	public Texture2D image; //the local image used to display the advert. 
	
	/// <summary>
	/// Opens the advert link and passes slotId so the click can be traced to the slot it came from.
	/// </summary>
	public void AdvertPressed ()
	{
		AVHouseAdInterface.OpenHouseAdUrl (adURL, slotId);
	}
}
