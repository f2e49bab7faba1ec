using UnityEngine;

/// <summary>
/// Keeps the sprite animation moving in real time while the game is paused, starting from frame st.
/// </summary>
public class SpriteAnimationScale : MonoBehaviour
{
    public exSpriteAnimation anim;
    public int st;
    
    float startTime;
    AnimationCurve frameCurve;

    float offset;
    void Start()
    {
        startTime = Time.realtimeSinceStartup;

        if (anim == null)
        {
            return;
        }
        if (anim.defaultAnimation == null)
        {
            return;
        }
        anim.Play(anim.defaultAnimation.name, st);
        int frameCount = anim.defaultAnimation.frameInfos.Count;
        float length = anim.defaultAnimation.length;
        float speed = anim.defaultAnimation.speed;
        frameCurve = new AnimationCurve();
        for (int i = 0; i <= frameCount; i++)
        {
            // Maps real time to frame index. With length=1, frameCount=10 and speed=1, frame i begins at 0.1*i
            // seconds. The last key, one past the last frame at length/speed, sets the loop's length.
            frameCurve.AddKey(length / frameCount * i / speed, i);
        }
        // Start time of frame st, so the paused playback is in phase with where Play started.
        offset = (length / frameCount * st) / speed;
        frameCurve.postWrapMode = WrapMode.Loop;
    }
    void Update()
    {
        if (anim == null)
            return;
        if (GameGlodal.Pause)
        {
            if (anim.enabled)
            {
                anim.enabled = false;
            }
            if (anim.defaultAnimation != null)
            {
                if (anim.IsPlaying(anim.defaultAnimation.name))
                {
                    anim.Stop();
                }
                // While paused the player is stopped and the frame is set by hand, because real
                // time keeps advancing.
                anim.SetFrame(anim.defaultAnimation.name, Mathf.FloorToInt(frameCurve.Evaluate(Time.realtimeSinceStartup - startTime + offset)));
            }
        }
        else
        {
            // The paused branch disables anim, so the first frame after the pause plays it again.
            if (!anim.enabled)
            {
                anim.enabled = true;
                if (anim.defaultAnimation != null)
                {
                    anim.Play(anim.defaultAnimation.name);
                }
            }
        }
    }
}
