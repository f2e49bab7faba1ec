using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class AutochangeCamToSprite : MonoBehaviour
{

	public List<exSpriteBase> sprites;

	public string cameraName;

	/// <summary>
	/// Runs in edit mode too, so sprites pick up the named camera in the editor.
	/// </summary>
	void Start()
	{
		GameObject c = GameObject.Find(cameraName);
		// With no object of that name, sprites keep their current render camera.
		if (c == null)
			return;
		Camera cam = c.camera;
		foreach (var item in sprites)
		{
			if (item != null && cam != null)
				item.renderCamera = cam;
		}
	}
}
