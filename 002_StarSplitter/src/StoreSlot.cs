/*
 * Shows one row of the store list: an item's icon, localized name and a cost or state label. It
 * turns touch gestures from IconInput into scrolling, equipping or opening the item popup. Show
 * and RebuildSlot animate the row with iTween and call ReState, which recolours it from the item's
 * state. Del shrinks the row and destroys its object afterwards, and the destroing flag stops
 * later Show or RebuildSlot calls. HoldIt picks a movement mode once per touch, Update passes the
 * drag to the controller while scrolling, and StopIt ends the gesture and resets to Non.
 */
using UnityEngine;

public class StoreSlot : IconInput {
    public LocalizationContent localizationContent = null;
    public exSprite icon       = null;
    public exSpriteFont itemname   = null;
    public exSpriteFont itemCost   = null;
    public Color onLock     = Color.red;
    public Color onSale     = Color.white;
    public Color idleNameBot   = new Color32(255, 253, 133, 255);
    public Color idleNameTop    = new Color32(255, 250, 205, 255);
    public Color idleCostBot     = new Color32(255, 190, 133, 255);
    public Color idleCostTop    = new Color32(255, 240, 205, 255);
    public exAtlas atlass = null;
    public enum MovementType {Non, Scroll, Equip};
    public MovementType movement = MovementType.Non;
    [HideInInspector]
    public StoreControler controler = null;
    private Player.EquipmentItem item = null;
    public exSprite lines = null;
    public Player.Item.AvalibleState displayedState;
    private string lockedText = null;
    private string equipedText = null;
    /// <summary>
    /// The setter dereferences the value to store a back-link (item.slot = this), so it needs a
    /// non-null item.
    /// </summary>
    public Player.EquipmentItem Item
    {
        get
        {
            if (item != null)
            {
                if(controler != null)
                {

                }
                return item;
            }
            return null;
        }
        set
        {
            item = value;
            item.slot = this;
        }
    }
    void Awake()
    {
        ButtonsInfo buttonInfo = null;
        if(localizationContent != null)
        {
            buttonInfo = localizationContent.GetButtonsInfo();
        }
        if(buttonInfo == null)
        {
            return;
        }
        lockedText = buttonInfo.lockedText;
        equipedText = buttonInfo.equippedText;
    }
    public override void Start()
    {
        base.Start();
        movement = MovementType.Non;
    }
    /// <summary>
    /// Overridden with an empty body, so this hook plays nothing for a slot.
    /// </summary>
    public override void PlaySound()
    {
    }
    bool destroing = false;
    public void Show(float delay)
    {
        if (destroing)
        {
            return;
        }
        // Stops a running "Scale" tween so that a repeated Show restarts the spring instead of
        // stacking on it.
        iTween.StopByName(gameObject, "Scale");
        if(Item == null)
        {
            return;
        }
        if(Item.atlas != null)
        {
            icon.SetSprite(Item.atlas, Item.atlas.GetIndexByName(Item.textureName), false);
            icon.ForceUpdateMesh(icon.meshFilter.mesh);
        }
        itemname.text = Item.localizedName;
        ReState();
        // The row collapses vertically and then springs back to full height after the delay.
        transform.localScale = new Vector3(1, 0, 1);
        iTween.ScaleTo(gameObject, iTween.Hash("name", "Scale", "scale", new Vector3(1, 1, 1), "time", 0.3f, "delay", delay, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.spring));
    }
    public void RebuildSlot()
    {
        if (destroing)
        {
            return;
        }
        if (Item == null)
        {
            return;
        }
        iTween.StopByName(gameObject, "Rebuild");
        transform.localScale = new Vector3(1, 1, 1);
        // Both tweens are named "Rebuild". The row shrinks flat over 0.2 s, and ReState runs
        // through oncomplete at that point. The second tween springs it back from 0.3 s on, so the
        // label changes while the row is flat.
        iTween.ScaleTo(gameObject, iTween.Hash("name", "Rebuild", "scale", new Vector3(1, 0, 1), "time", 0.2f, "delay", 0, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.linear, "oncomplete", "ReState"));
        iTween.ScaleTo(gameObject, iTween.Hash("name", "Rebuild", "scale", new Vector3(1, 1, 1), "time", 0.3f, "delay", 0.3f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.spring));
    }
    private void ReState()
    {
        if(Item == null)
        {
            return;
        }
        // Records which state the row is currently drawn for.
        displayedState = Item.State;
        switch (Item.State)
        {
            case Player.Item.AvalibleState.Locked:
                border.color = onLock;
                icon.color = Color.gray;
                itemCost.botColor = onLock;
                itemCost.topColor = idleCostTop;
                lines.gameObject.active = false;
                itemCost.text = lockedText;
                break;
            case Player.Item.AvalibleState.OnSale:
                border.color = onSale;
                icon.color = Color.white;
                // A money price wins when it is set. With costIAP = 0 and costPoints = 500, the
                // label reads "500 pt" in the on-sale colour.
                if(item.costIAP > 0)
                {
                    itemCost.text = item.costIAP+" $";
                    itemCost.botColor = idleCostBot;
                    itemCost.topColor = idleCostTop;
                }
                else
                {
                    itemCost.text = item.costPoints+" pt";
                    itemCost.botColor = onSale;
                    itemCost.topColor = onSale;
                }
                lines.gameObject.active = true;
                lines.color = onSale;
                // The flip runs only when scale.x is positive, so repeated calls leave the lines
                // mirrored once. The Purchased case below flips them back only when scale.x is
                // negative.
                if(lines.scale.x > 0) { lines.HFlip(); lines.VFlip(); }
                lines.anchor = exPlane.Anchor.TopRight;
                break;
            case Player.Item.AvalibleState.Purchased:
                border.color = Color.white;
                icon.color = Color.white;
                itemCost.botColor = idleCostBot;
                itemCost.topColor = idleCostTop;
                lines.gameObject.active = true;
                itemCost.text = string.Empty;
                lines.color = Color.white;
                if(lines.scale.x < 0) { lines.HFlip(); lines.VFlip(); }
                lines.anchor = exPlane.Anchor.BotLeft;
                break;
            case Player.Item.AvalibleState.Equiped:
                border.color = Color.white;
                icon.color = Color.white;
                itemCost.botColor = idleCostBot;
                itemCost.topColor = idleCostTop;
                lines.gameObject.active = false;
                itemCost.text = equipedText;
                break;
        }
    }
    public void Del(float delay)
    {
        // Both running tweens are stopped so they cannot re-expand a row that is being removed.
        // The object is destroyed through oncomplete after delay + 0.2 s.
        iTween.StopByName(gameObject, "Scale");
        iTween.StopByName(gameObject, "Rebuild");
        destroing = true;
        iTween.ScaleTo(gameObject, iTween.Hash("name", "unScale", "scale", new Vector3(1, 0, 1), "time", 0.2f, "delay", delay, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.linear, "oncomplete", "DestroyIt"));
    }
    private void DestroyIt()
    {
        Destroy(gameObject);
    }
    protected override void DoIt()
    {
    }
    protected override void HoldIt()
    {
        // The mode is chosen once per touch; later hold calls return until StopIt resets it.
        if(movement != MovementType.Non)
        {
            return;
        }
        if(Mathf.Abs(input.DeltPosition.magnitude) > 5)
        {
            // The drag must be more than twice as vertical as horizontal to scroll: dy = 12, dx =
            // 5 gives 6 > 5, which scrolls, while dy = 8, dx = 5 gives 4 < 5, which tries to
            // equip.
            if (Mathf.Abs(input.DeltPosition.y / 2) > Mathf.Abs(input.DeltPosition.x))
            {
                movement = MovementType.Scroll;
                controler.ScrollStart();
            }
            else
            {
                int shipIdx = PlayerPrefs.GetInt("SelectShip", 0);
                // Dragging to equip is refused while the selected ship, if it exists, is neither
                // purchased nor equipped. After that, only purchased items can be picked up.
                if (controler.player.angar.ships.Count > shipIdx)
                {
                    Player.Ship s = controler.player.angar.ships[shipIdx];
                    if (s.State != Player.Item.AvalibleState.Purchased && s.State != Player.Item.AvalibleState.Equiped)
                    {
                        return;
                    }
                }
                if(Item.State == Player.Item.AvalibleState.Purchased)
                {
                    controler.holded.Show(Item, input);
                    controler.inventory.HighlightSlots(Item.type);
                    movement = MovementType.Equip;
                }
            }
        }
    }
    protected override void StopIt()
    {
        switch (movement)
        {
            case MovementType.Non:
                // No mode was chosen, so the touch counts as a tap and opens the popup.
                if(Item!=null)
                {
                    controler.ShowPopup(Item);
                }
                break;
            case MovementType.Scroll:
                controler.ScrollStop();
                break;
            case MovementType.Equip:
                // The item state is checked again at release, in case it changed during the drag.
                // The held icon and the highlights are cleared whatever Equip returns.
                if(Item.State != Player.Item.AvalibleState.Purchased)
                {
                    controler.holded.Hide();
                    controler.inventory.UnHighlightSlots();
                    break;
                }
                else
                {
                    if(controler.inventory.Equip(lastInputPosition, Item))
                    {
                    }
                    controler.holded.Hide();
                    controler.inventory.UnHighlightSlots();
                }
                break;
        }
        movement = MovementType.Non;
    }
	public override void Update() {
        base.Update();
        switch (movement)
        {
            case MovementType.Non:
                break;
            case MovementType.Scroll:
                // ScrollBy adds this value to the position saved at ScrollStart, so it acts as an
                // offset from the start of the drag. On an 800-pixel screen, dy = −100 gives
                // −(−0.125) × 400 = 50.
                controler.ScrollBy(-(input.DeltPosition.y / Screen.height) * 400);
                break;
            case MovementType.Equip:
                break;
        }
	}
}
