/*
 * Shows a scrollable two-column grid of icon adverts, and opens a store search instead when
 * adverts aren't ready or none exist. init lays out the icons once and sets the scroll range.
 * Update drags the holder with one finger and blocks icon launches once that finger drags. Escape
 * hides the page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoreGamesPage : MonoBehaviour
{
	public AdvertDisplay advertIcon;
	public Transform anchor;
	public GameObject holder;
	public tk2dSprite bg;
	private List<AdvertDisplay> buttons = new List<AdvertDisplay>();
	private float top;
	private float bottom;
	private bool shouldInit = true;
	private bool ready;

	private int touchID = -1;
	private bool canLaunch = true;
	private bool targetLaunch = true;

	// Use this for initialization
	void Start ()
	{
		bg.transform.localScale = new Vector3 (-anchor.position.x * 2, anchor.position.y * 2, 1);
	}

	public void init ()
	{
		if (InHouseAds.instance.ready)
		{
			gameObject.SetActive (true);
			canLaunch = true;

			if (shouldInit)
			{
				List<AdvertData> ads = InHouseAds.instance.getAdverts ("IconAdvert");
				for (int i = 0; i < ads.Count; ++i)
				{
					// Items alternate between x = -2 and x = 2, and each pair sits 3 units lower:
					// index 3 goes to (2, -5).
					float itemX = (i % 2) * 4 - 2f;
					float itemY = -2 + ((i / 2) * -3);
					AdvertDisplay temp = Instantiate (advertIcon) as AdvertDisplay;
					temp.gameObject.layer = holder.layer;
					temp.transform.parent = holder.transform;
					temp.transform.localPosition = new Vector3 (itemX, itemY, -1);
					temp.init (ads [i]);
					buttons.Add (temp);
				}

				ready = ads.Count > 0;

				bottom = holder.transform.position.y;
				// The scroll range is the grid height (rows times 3, plus 1) minus twice the start
				// height, never negative: 5 ads with bottom 1 give 3*3+1-2 = 8.
				float newFloor = Mathf.Max (0, ((Mathf.CeilToInt (ads.Count / 2f) * 3) + 1) - (bottom * 2));
				top = bottom + newFloor;

				shouldInit = false;
				// disable scrolling so we can force our position
				holder.gameObject.GetComponent<tk2dCameraAnchor> ().enabled = false;
			}			


			// icons are created and layout
			// we can display now

			if (ready)
			{
				gameObject.SetActive (true);
				// The holder stays hidden until showPanel sees no touches, so icons appear only
				// after the opening touch is released.
				holder.SetActive (false);
				StartCoroutine (showPanel ());
			} else
			{
				Application.OpenURL ("market://search?q=pub:Example Games");
			}	
		} else
		{
			Application.OpenURL ("market://search?q=pub:Example Games");
		}
	}

	IEnumerator showPanel ()
	{
		while (Input.touchCount > 0)
			yield return null;

		holder.SetActive (true);
	}

	private void setLaunchable (bool doLaunch)
	{
		for (int i = 0; i < buttons.Count; ++i)
		{
			buttons [i].launchable = doLaunch;
		}
	}

	void Update ()
	{
		// HANDLE TOUCH INPUT
		int tCount = Input.touchCount;
		if (tCount > 0)
		{
			// Touches are scanned from last to first; setting tCount to 0 stops the scan once a
			// touch has been handled.
			while (tCount > 0)
			{
				--tCount;
				Touch touch = Input.touches [tCount];

				if (touch.phase == TouchPhase.Began)
				{
					if (touchID == -1)
					{
						touchID = touch.fingerId;
						targetLaunch = true;
						tCount = 0;
					}
				} else if (touch.phase == TouchPhase.Moved)
				{
					if (touchID == touch.fingerId)
					{
						if (targetLaunch) 
						{
							// A vertical drag of more than 0.5 pixels in one frame turns this
							// touch into a scroll, and it stays unable to launch until a new touch
							// begins.
							if (Mathf.Abs (touch.deltaPosition.y) > 0.5f) 
							{
								targetLaunch = false;
							}
						}
						Vector3 pos = holder.transform.position;
						pos.y = Mathf.Clamp (pos.y + touch.deltaPosition.y * Time.deltaTime, bottom, top);
						holder.transform.position = pos;
						tCount = 0;
					}
				} else if (touch.phase == TouchPhase.Ended)
				{
					if (touchID == touch.fingerId)
					{
						touchID = -1;
						tCount = 0;
					}
				}
			}
		} else
		{
			// This releases the tracked finger when all touches are gone without an Ended phase,
			// such as a cancelled touch.
			touchID = -1;
		}

		if (targetLaunch != canLaunch) 
		{
			canLaunch = targetLaunch;
			setLaunchable (canLaunch);
		}

		// kill!
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			gameObject.SetActive (false);
		}
	}
}
