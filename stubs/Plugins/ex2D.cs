// Stand-in for the ex2D sprite plug-in: plain state, no drawing. Only the members the game's scripts
// use: sprites keep their atlas, index, colour, scale and anchor; fonts their text and colours;
// animations which clip plays, a set frame shown on the sprite; soft clips their size and clip list.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A textured plane: anchor, the camera that renders it and its mesh.</summary>
public class exPlane : MonoBehaviour
{
    public enum Anchor { TopLeft, TopCenter, TopRight, MidLeft, MidCenter, MidRight, BotLeft, BotCenter, BotRight }

    public Anchor anchor = Anchor.MidCenter;
    public Camera renderCamera;
    MeshFilter filter;

    /// <summary>The MeshFilter on this object; one is added if it has none.</summary>
    public MeshFilter meshFilter
    {
        get
        {
            if (filter == null) filter = GetComponent<MeshFilter>() ?? gameObject.AddComponent<MeshFilter>();
            return filter;
        }
    }

    /// <summary>Applies pending changes to the mesh; nothing is drawn here.</summary>
    public virtual void Commit() { }
}

public class exSpriteBase : exPlane
{
    public Vector2 scale = new Vector2(1f, 1f);
}

public class exSprite : exSpriteBase
{
    public Color color = Color.white;
    public exAtlas atlas;
    public int index = -1;

    public void SetSprite(exAtlas atlas, int index, bool useTextureSize = false)
    {
        this.atlas = atlas;
        this.index = index;
    }

    public void ForceUpdateMesh(Mesh mesh) { }

    /// <summary>Removes the sprite's image.</summary>
    public void Clear()
    {
        atlas = null;
        index = -1;
    }

    public void HFlip() { scale.x = -scale.x; }
    public void VFlip() { scale.y = -scale.y; }
}

public class exSpriteFont : exSpriteBase
{
    public string text = "";
    public Color topColor = Color.white;
    public Color botColor = Color.white;
}

/// <summary>An atlas: its elements' names, by index.</summary>
public class exAtlas : ScriptableObject
{
    [Serializable]
    public class Element
    {
        public string name;
    }

    public List<Element> elements = new List<Element>();

    public int GetIndexByName(string name)
    {
        for (int i = 0; i < elements.Count; i++)
            if (elements[i] != null && elements[i].name == name) return i;
        return -1;
    }
}

public class exSpriteAnimClip : ScriptableObject
{
    [Serializable]
    public class FrameInfo
    {
        public exAtlas atlas;
        public int index = -1;
    }

    public List<FrameInfo> frameInfos = new List<FrameInfo>();
    public float length = 1f;
    public float speed = 1f;
}

/// <summary>Which clip is playing and on which frame; frames are not advanced by time.</summary>
public class exSpriteAnimation : MonoBehaviour
{
    public exSpriteAnimClip defaultAnimation;
    public List<exSpriteAnimClip> animations = new List<exSpriteAnimClip>();
    exSpriteAnimClip currentClip;
    bool playing;

    public void Play(string name) { Play(name, 0); }

    public void Play(string name, int frame)
    {
        if (!Show(name, frame)) return;
        playing = true;
    }

    public void Stop() { playing = false; }

    public bool IsPlaying(string name)
    {
        return playing && currentClip != null && currentClip.name == name;
    }

    public void SetFrame(string name, int index) { Show(name, index); }

    bool Show(string name, int index)
    {
        exSpriteAnimClip clip = FindClip(name);
        if (clip == null) return false;
        currentClip = clip;
        exSprite sprite = GetComponent<exSprite>();
        if (sprite != null && index >= 0 && index < clip.frameInfos.Count && clip.frameInfos[index] != null
            && clip.frameInfos[index].atlas != null)
            sprite.SetSprite(clip.frameInfos[index].atlas, clip.frameInfos[index].index);
        return true;
    }

    exSpriteAnimClip FindClip(string name)
    {
        if (defaultAnimation != null && defaultAnimation.name == name) return defaultAnimation;
        foreach (exSpriteAnimClip clip in animations)
            if (clip != null && clip.name == name) return clip;
        return null;
    }
}

/// <summary>Clips the planes under it to a width × height rectangle (kept as state).</summary>
public class exSoftClip : exPlane
{
    public float width = 100f;
    public float height = 100f;
    public List<exPlane> clipList = new List<exPlane>();

    /// <summary>Collects the planes below this object, active or not.</summary>
    public void UpdateClipList()
    {
        clipList.Clear();
        foreach (exPlane plane in GetComponentsInChildren<exPlane>(true))
            if (plane != this) clipList.Add(plane);
    }
}

/// <summary>Places the object at a screen position, in pixels from the anchor (kept as state).</summary>
public class exScreenPosition : MonoBehaviour
{
    public float x;
    public float y;
    public exPlane.Anchor anchor = exPlane.Anchor.MidCenter;
}

/// <summary>Places the object at a viewport position, 0 to 1 (kept as state).</summary>
public class exViewportPosition : MonoBehaviour
{
    public float x;
    public float y;
}
