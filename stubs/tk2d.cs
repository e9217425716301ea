// Stand-in for 2D Toolkit (tk2d), the UI toolkit the game's screens are made with: text meshes, sprites, cameras
// and touch items keep their state for the game and the host to read; no drawing. Written from the game's calls.
using System;
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public Vector2 TargetResolution = new Vector2 (960, 640), NativeResolution = new Vector2 (960, 640);
}

public class tk2dCameraAnchor : MonoBehaviour
{
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class tk2dSprite : MonoBehaviour
{
	public int spriteId;
	public Color color = Color.white;
	public void SetSprite (int newSpriteId) { spriteId = newSpriteId; }
}

public struct tk2dUITouch
{
	public Vector2 position;
}

// A touchable item; the host presses and releases it.
public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown, OnRelease;
	public tk2dUITouch Touch;

	public void Press (Vector2 screenPosition)
	{
		Touch.position = screenPosition;
		if (OnDown != null)
			OnDown ();
	}

	public void Release ()
	{
		if (OnRelease != null)
			OnRelease ();
	}
}

public class tk2dUIBaseItemControl : MonoBehaviour
{
	public tk2dUIItem uiItem;
}

public class tk2dUIManager : MonoBehaviour
{
	public static tk2dUIManager Instance;
	public Camera uiCamera;

	void Awake () { Instance = this; }

	public Camera GetUICameraForControl (GameObject control) { return uiCamera; }
}
