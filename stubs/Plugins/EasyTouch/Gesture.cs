// Replacement for EasyTouch's Gesture (outside package): what one touch event reports.
using UnityEngine;

public class Gesture {
	public int fingerIndex;
	public int touchCount;
	public Vector2 position;
	public float deltaPinch;

	// Positions have their origin at the bottom left; a GUI rect (guiRect) has it at the top left.
	public bool IsInRect(Rect rect, bool guiRect) {
		if (guiRect) rect = new Rect(rect.x, Screen.height - rect.y - rect.height, rect.width, rect.height);
		return rect.Contains(position);
	}
}
