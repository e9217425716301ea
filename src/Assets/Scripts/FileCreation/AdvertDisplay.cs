using UnityEngine;

// One advert icon on the more games page: a press opens its market link while the page allows launching.
public class AdvertDisplay : MonoBehaviour
{
	public bool launchable = true;
	private AdvertData advert;

	public void init (AdvertData data)
	{
		advert = data;
	}

	void AdvertPressed ()
	{
		if (launchable)
		{
			AVHouseAdInterface.OpenHouseAdUrl (advert.adURL, advert.slotid);
		}
	}
}
