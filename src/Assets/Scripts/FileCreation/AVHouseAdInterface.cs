/*
 * Forwards advert clicks, with their slot id, and more-games requests to the Android house-ads
 * bridge.
 */
using UnityEngine;

internal class AVHouseAdInterface
{
	public static void OpenHouseAdUrl (string urlLink, string fromSlotId)
	{
		AVAndroidInterface.HouseAds.ShowAppLinkInMarketPlaceWithReferral (urlLink, "piggybankmania", fromSlotId);
	}
	
	public static void OpenMoreGamesPage ()
	{
		AVAndroidInterface.HouseAds.ShowMoreGamesInMarketPlace ();	
	}
}
