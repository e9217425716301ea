using System.Collections.Generic;
using UnityEngine;

// The house advert banner: shows the adverts of its slot in turn; a press opens the one shown.
public class DynamicAds : MonoBehaviour
{
	public string slotId;
	private AVHouseAd advert;
	private int next;

	void Update ()
	{
		if (advert == null && InHouseAds.instance.ready)
		{
			refreshAdvert ();
		}
	}

	public void refreshAdvert ()
	{
		List<AdvertData> ads = InHouseAds.instance.getAdverts (slotId);
		if (ads.Count == 0)
		{
			return;
		}
		AdvertData data = ads [next++ % ads.Count];
		advert = new AVHouseAd ();
		advert.HD = data.hd;
		advert.active = data.active == 1;
		advert.updateTime = data.updateTime;
		advert.x = data.x;
		advert.y = data.y;
		advert.slotId = data.slotid;
		advert.adURL = data.adURL;
		advert.imageURL = data.imgURL;
		advert.image = new Texture2D (1, 1); // blank placeholder
		Debug.Log ("House advert shown: " + advert.adURL);
	}

	void AdvertPressed ()
	{
		if (advert != null)
		{
			advert.AdvertPressed ();
		}
	}
}
