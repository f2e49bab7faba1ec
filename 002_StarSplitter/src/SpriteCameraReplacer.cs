/*
 * On start, finds a GameObject by the name in cam and makes its camera the sprite's render camera.
 * It does nothing if the object, its camera or the sprite is missing.
 */
using UnityEngine;

public class SpriteCameraReplacer : MonoBehaviour
{
    public exSprite sprite;
    public string cam;
    [ExecuteInEditMode]
    void Start( )
    {
        GameObject camObject = GameObject.Find(cam);
        if (camObject == null)
        {
            return;
        }
        if (camObject.camera == null)
        {
            return;
        }
        if (sprite == null)
        {
            return;
        }
        sprite.renderCamera = camObject.camera;
    }
}
