/*
 * Sets the camera on the object named cameraName as the render camera of every non-null listed
 * sprite, in edit mode too; if no object has that name, nothing changes.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class AutochangeCamToSprite : MonoBehaviour
{

	public List<exSpriteBase> sprites;

	public string cameraName;

	void Start()
	{
		GameObject cameraObject = GameObject.Find(cameraName);
		if (cameraObject == null)
			return;
		Camera cam = cameraObject.camera;
		foreach (var sprite in sprites)
		{
			if (sprite != null && cam != null)
				sprite.renderCamera = cam;
		}
	}
}
