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

	public void parse (XmlReader data)
	{
		updateTime = int.Parse (data.GetAttribute ("updatetime"));
		slotid = data.GetAttribute ("slotid");
		adURL = data.GetAttribute ("adurl");
		imgURL = data.GetAttribute ("imgurl");
		hd = (data.GetAttribute ("hd") == "true");
		x = float.Parse (data.GetAttribute ("x"));
		y = float.Parse (data.GetAttribute ("y"));
		active = int.Parse (data.GetAttribute ("active"));

		slot = slotid;
	}
	
	void Update ()
	{
		
	}
}
