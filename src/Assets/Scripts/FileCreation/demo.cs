/*
 * Starts the advert download in Start and hides the more-games page. It then shows the ready flag
 * and the advert count, and refreshes the dynamic advert from a button or the Space key.
 */
using System;
using UnityEngine;


public class demo : MonoBehaviour
{
	public MoreGamesPage moreGames;
	public DynamicAds dynamicAds;

	// Use this for initialization
	void Start ()
	{
		InHouseAds.instance.GetXMLFromServer ();
		moreGames.gameObject.SetActive (false);
	}

	void moreGamesScreen ()
	{
		moreGames.init ();
	}

	void OnGUI ()
	{
		GUI.Label (new Rect (10, 10, 500, 400), "READY: " + InHouseAds.instance.ready + "\nads: " + InHouseAds.instance.adverts.Count);

		if (GUI.Button (new Rect (10, 70, 200, 50), "Refresh Advert"))
		{
			dynamicAds.refreshAdvert ();
		}
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Space)) 
		{
			dynamicAds.refreshAdvert();
		}
	}
}
