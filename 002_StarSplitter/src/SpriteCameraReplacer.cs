using UnityEngine;

/// <summary>
/// Points the sprite at the camera named by cam, if both exist.
/// </summary>
public class SpriteCameraReplacer : MonoBehaviour
{
    public exSprite sprite;
    public string cam;
    [ExecuteInEditMode]
    void Start( )
    {
        GameObject std = GameObject.Find(cam);
        if (std == null)
        {
            return;
        }
        if (std.camera == null)
        {
            return;
        }
        if (sprite == null)
        {
            return;
        }
        sprite.renderCamera = std.camera;
    }
}
