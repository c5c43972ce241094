using UnityEngine;

/// <summary>
/// On-screen joystick. NGUI reports the press and the drag in pixels; position is the drag over
/// the radius, each axis held to -1..1, and goes back to zero on release.
/// </summary>
public class UIJoystick : MonoBehaviour {

	public float radius = 100;
	public Vector2 position;
	Vector2 dragged;

	void OnPress(bool pressed) {
		dragged = Vector2.zero;
		position = Vector2.zero;
	}

	void OnDrag(Vector2 delta) {
		dragged = dragged + delta;
		position = new Vector2(Mathf.Clamp(dragged.x / radius, -1, 1), Mathf.Clamp(dragged.y / radius, -1, 1));
	}
}
