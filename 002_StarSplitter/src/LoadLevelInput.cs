/*
 * A button that tints toward colorPres on press and, on release, fades back, unpauses the game and
 * loads the scene with index level.
 */
using UnityEngine;

public class LoadLevelInput : IconInput {

    public Color colorIdle;
    public Color colorPres;
    public int level=1;

    /// <summary>
    /// Re-reads the exSprite on every tween update and skips the tint if none is found.
    /// </summary>
    private void ChengeSpriteColor(float f)
    {
        sprite = gameObject.GetComponent<exSprite>();
        if (sprite != null) sprite.color = Color.Lerp(colorIdle, colorPres, f);
    }

    protected override void DoIt()
    {
        iTween.ValueTo(gameObject,
            iTween.Hash("from", 0f, "to", 1f, "time", .2f, "onupdate", "ChengeSpriteColor", "looptype", iTween.LoopType.none));
    }

    protected override void StopIt()
    {
        base.StopIt();
        iTween.ValueTo(gameObject,
          iTween.Hash("from", 1f, "to", 0f, "time", .2f, "onupdate", "ChengeSpriteColor", "looptype", iTween.LoopType.none));
        Select();
    }

    void Select()
    {
        GameGlodal.Pause = false;
        Application.LoadLevel(level);
    }
}
