/*
 * Downloads an XML advert list, turns each advert element into an AdvertData, and hands them out
 * filtered by slot. GetXMLFromServer builds a new list and swaps it in, setting ready, only if the
 * whole read succeeds; on any exception the old list and ready flag stay as they were.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class AdvertData
{
	public int updateTime;
	public string slotid;
	public string adURL;
	public string imgURL;
	public bool hd;

	public float x;
	public float y;
	public int active;

	public string slot;

	void Start ()
	{
		
	}

	/// <summary>
	/// Missing or non-numeric updatetime, x, y or active attributes throw and abort the whole
	/// download; x and y parse with invariant culture.
	/// </summary>
	public void parse (XmlReader data)
	{
		updateTime = int.Parse (data.GetAttribute ("updatetime"));
		slotid = data.GetAttribute ("slotid");
		adURL = data.GetAttribute ("adurl");
		imgURL = data.GetAttribute ("imgurl");
		hd = (data.GetAttribute ("hd") == "true");
		x = float.Parse (data.GetAttribute ("x"), System.Globalization.CultureInfo.InvariantCulture);
		y = float.Parse (data.GetAttribute ("y"), System.Globalization.CultureInfo.InvariantCulture);
		active = int.Parse (data.GetAttribute ("active"));

		slot = slotid;
	}
	
	void Update ()
	{
		
	}
}

// Reads the house advert list from the advert server (url) and hands out the active adverts of a slot.
public class InHouseAds : MonoBehaviour
{
	public static InHouseAds instance;
	public string url;
	public bool ready;
	public List<AdvertData> adverts = new List<AdvertData> ();

	void Awake ()
	{
		instance = this;
	}

	public void GetXMLFromServer ()
	{
		try
		{
			List<AdvertData> read = new List<AdvertData> ();
			using (XmlReader data = XmlReader.Create (url))
			{
				while (data.ReadToFollowing ("advert"))
				{
					AdvertData advert = new AdvertData ();
					advert.parse (data);
					read.Add (advert);
				}
			}
			adverts = read;
			ready = true;
		} catch (System.Exception e)
		{
			Debug.Log ("House adverts not read: " + e.Message);
		}
	}

	public List<AdvertData> getAdverts (string slot)
	{
		// Only adverts whose active attribute was exactly 1 are returned.
		return adverts.FindAll (advert => advert.slot == slot && advert.active == 1);
	}
}
