/*
 * Shows an equipment item's icon and keeps it under a touch. Show sets the sprite and stores the
 * finger, Update moves the icon every frame, and Hide drops the finger so the following stops.
 */
using UnityEngine;

/// <summary>The icon of a dragged item: it follows the finger until Hide.</summary>
public class HoldedIcon : MonoBehaviour
{
	public exSprite icon;
	public Camera cam;

	private ShipInput.CastomInput input;

	public void Show(Player.EquipmentItem it, ShipInput.CastomInput finger)
	{
		input = finger;
		if (icon != null && it != null && it.atlas != null)
			icon.SetSprite(it.atlas, it.atlas.GetIndexByName(it.textureName));
		if (icon != null) icon.enabled = true;
		Follow();
	}

	public void Hide()
	{
		input = null;
		if (icon != null) icon.enabled = false;
	}

	void Update()
	{
		Follow();
	}

	private void Follow()
	{
		if (input == null) return;
		if (cam == null) cam = Camera.mainCamera;
		if (cam == null) return;
		// Keeps the icon's current depth from the camera, so only its screen x and y change.
		float depth = cam.WorldToScreenPoint(transform.position).z;
		transform.position = cam.ScreenToWorldPoint(new Vector3(input.Position.x, input.Position.y, depth));
	}
}
