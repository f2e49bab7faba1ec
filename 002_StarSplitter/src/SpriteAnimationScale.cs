using UnityEngine;

/// <summary>
/// Keeps the sprite animation moving in real time while the game is paused, starting from frame st.
/// </summary>
public class SpriteAnimationScale : MonoBehaviour
{
    public exSpriteAnimation anim;
    public int st;
    
    float startTime;
    AnimationCurve clip;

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
        int k = anim.defaultAnimation.frameInfos.Count;
        float l = anim.defaultAnimation.length;
        float s = anim.defaultAnimation.speed;
        clip = new AnimationCurve();
        for (int i = 0; i < k; i++)
        {
            // Maps real time to frame index. With l=1, k=10 and s=1, frame i begins at 0.1*i
            // seconds.
            clip.AddKey(l / k * i / s, i);
        }
        // Start time of frame st, so the paused playback is in phase with where Play started.
        offset = (l / k * st) / s;
        clip.postWrapMode = WrapMode.Loop;
    }
    void Update()
    {
        if (GameGlodal.Pause)
        {
            if (!anim.enabled)
            {
                anim.enabled = true;
            }
            if (anim.defaultAnimation != null)
            {
                if (anim.IsPlaying(anim.defaultAnimation.name))
                {
                    anim.Stop();
                }
                // While paused the player is stopped and the frame is set by hand, because real
                // time keeps advancing.
                anim.SetFrame(anim.defaultAnimation.name, Mathf.FloorToInt(clip.Evaluate(Time.realtimeSinceStartup - startTime + offset)));
            }
        }
        else
        {
            // anim.enabled is set to true in both branches, so the Play here only runs if
            // something else has disabled it.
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
