// Stand-in for the NGUI plug-in: only the members that the game's scripts call. The console start
// sets where the last touch was and sends NGUI's messages (OnClick, OnDragStart, OnDragEnd) itself.
using UnityEngine;

public static class UICamera {
	public static Vector2 lastTouchPosition;
}

/// <summary>Nearer sprites have a higher depth and draw on top.</summary>
public class UISprite : Component {
	public int depth;
	public string spriteName;
}

public class UISpriteAnimation : Component {
	public int framesPerSecond;
}

public class UIRoot : Component {
}
