/*
 * Drives the hangar store list. It builds one StoreSlot for each inventory item of the current
 * category (weapons, armors or droids) that the selected ship can use. The slots are stacked 32
 * units apart under slotsObject, and that container is scrolled smoothly. The category lives in
 * GameGlodal.StorCurentType, and Show reads it back; ChangeType hides the current slots, advances
 * the category and shows the new slots after a delay. Slots call back into ScrollStart, ScrollBy,
 * ScrollStop and ShowPopup. Update eases slotsObject toward scroledPos every frame, and counter
 * (row count), max (scroll limit) and uper (top row) link the layout to the scrolling.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreControler : MonoBehaviour
{
    public LocalizationContent localizationContent = null;
    public enum ShowType
    {
        Non,
        Weapons,
        Armors,
        Droids,
    }
    public ShowType showType = ShowType.Non;
    public Player player = null;
    public Transform slotsObject = null;
    public exSoftClip soft = null;
    public GameObject slotPrefab = null;
    [HideInInspector]
    public List<StoreSlot> cur = new List<StoreSlot>();
    public GameObject selector = null;
    public Vector3 scroledPos = Vector3.zero;    
    public exSpriteFont curSelect = null;
    public exSpriteFont prevSelect = null;
    public exSpriteFont nextSelect = null;
    public HoldedIcon holded = null;
    public InventoryInput inventory = null;
    public AngarCameraControll cameraControler = null;
    public Player.EquipmentItem savedItem = null;
    private string weaponsText    = null;
    private string droidsText    = null;
    private string armourText    = null;
    public Transform itemPupUpPrefab = null;
    private Transform itemPopUpObj = null;
    /// <summary>
    /// Looks up the component again on every read and gives null when no popup instance exists, so
    /// a new value is seen right after itemPopUpObj is reassigned.
    /// </summary>
    private ItemPopUp ItemPopUpControler
    {
        get
        {
            if (itemPopUpObj != null)
            {
                return itemPopUpObj.GetComponent<ItemPopUp>();
            }
            else
            {
                return null;
            }
        }
    }
    /// <summary>
    /// If localization or its buttons info is missing, the three label texts stay null.
    /// </summary>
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
        weaponsText    = buttonInfo.weaponsText;
        droidsText    = buttonInfo.droidsText;
        armourText    = buttonInfo.armourText;
    }
    public void Show()
    {
        Show(0);
    }
    bool inIdle = false;
    /// <summary>
    /// Forward order is Weapons → Armors → Droids → Weapons, and backward is the reverse. Non goes
    /// to Weapons going forward and Droids going backward. inIdle is true during the Hide/Show
    /// pair, so the selector's collapse and expand animations are skipped for a category switch.
    /// </summary>
    public void ChangeType(bool toNext)
    {
        inIdle = true;
        Hide();
        switch (showType)
        {
            case ShowType.Non:
                GameGlodal.StorCurentType = toNext ? ShowType.Weapons : ShowType.Droids;
                break;
            case ShowType.Weapons:
                GameGlodal.StorCurentType = toNext ? ShowType.Armors : ShowType.Droids;
                break;
            case ShowType.Armors:
                GameGlodal.StorCurentType = toNext ? ShowType.Droids : ShowType.Weapons;
                break;
             case ShowType.Droids:
                GameGlodal.StorCurentType = toNext ? ShowType.Weapons : ShowType.Armors;
                break;
        }
        Show(0.2f);
        inIdle = false;
    }
    /// <summary>
    /// showType is copied from the global before the null checks, so it changes even when nothing
    /// is drawn. Existing slots are not removed here; ChangeType calls Hide first. The ship index
    /// comes from PlayerPrefs "SelectShip" (default 0), and an item is drawn only if that index
    /// exists in the ship list and AvalibleToShip accepts that ship's name.
    /// </summary>
    public void Show(float delay)
    {
        this.showType = GameGlodal.StorCurentType;
        if(player != null && player.angar!=null && player.angar.inventory != null)
        {
            counter = 0;
            int shipIdx = PlayerPrefs.GetInt("SelectShip", 0);
            player.Sync();
            switch(showType)
            {
                case ShowType.Weapons:
                    // The labels match ChangeType's cycle: the current category, the next one
                    // forward and the previous one.
                    if (curSelect != null) { curSelect.text = weaponsText; }
                    if (nextSelect != null) { nextSelect.text = armourText; }
                    if(prevSelect != null) { prevSelect.text = droidsText; }
                    foreach (Player.EquipmentItem item in player.angar.inventory.weapons)
                    {
                        if (player.angar.ships != null && player.angar.ships.Count > shipIdx && item.AvalibleToShip(player.angar.ships[shipIdx].name))
                        {
                            // DrowSlot places the row from counter, so counter must be incremented
                            // after each call, as it is here.
                            DrowSlot(item, delay);
                            counter++;
                        }
                    }
                    break;
                case ShowType.Armors:
                    if (prevSelect != null) { prevSelect.text = weaponsText; }
                    if (curSelect != null) { curSelect.text = armourText; }
                    if (nextSelect != null) { nextSelect.text = droidsText; }
                    foreach (Player.EquipmentItem item in player.angar.inventory.armors)
                    {
                        if (player.angar.ships != null && player.angar.ships.Count > shipIdx && item.AvalibleToShip(player.angar.ships[shipIdx].name))
                        {
                            DrowSlot(item, delay);
                            counter++;
                        }
                    }
                    break;
                case ShowType.Droids:
                    if (nextSelect != null) { nextSelect.text = weaponsText; }
                    if (prevSelect != null) { prevSelect.text = armourText; }
                    if (curSelect != null) { curSelect.text = droidsText; }
                    foreach (Player.EquipmentItem item in player.angar.inventory.droids)
                    {
                        if (player.angar.ships != null && player.angar.ships.Count > shipIdx && item.AvalibleToShip(player.angar.ships[shipIdx].name))
                        {
                            DrowSlot(item, delay);
                            counter++;
                        }
                    }
                    break;
            }
            // select ani
            if (selector != null && !inIdle)
            {
                iTween.StopByName(selector, "Scale");
                selector.transform.localScale = new Vector3(1, 0, 1);
                iTween.ScaleTo(selector, iTween.Hash("name", "Scale", "scale", new Vector3(1, 1, 1), "time", 0.3f, "delay", delay, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.spring));
            }
            // Five rows fit on screen (5 × 32 = 160). With 8 rows, max = 8 × 32 − 160 = 96, so
            // scrolling may reach max + 15 = 111. Five rows or fewer give max = 0.
            max = counter > 5 ? counter * 32 - 160 : 0;
        }
    }
    public void Hide()
    {
        for(int i = 0; i < cur.Count; i++) 
        {        
            StoreSlot slot = cur[i];
            // Staggers the shrink: slot i starts after i/100 s, so slot 30 starts at 0.3 s.
            slot.Del(i / 100.0f);
        }
        cur.Clear();
        // select ani!
        if (selector != null && !inIdle)
        {
            iTween.StopByName(selector, "Scale");
            iTween.ScaleTo(selector, iTween.Hash("name", "unScale", "scale", new Vector3(1, 0, 1), "time", 0.3f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.linear));
        }
    }
    public int counter = 0;
    bool scroled = false;
    Vector3 scroledPosStarted = Vector3.zero;
    public void ScrollStart()
    {
        // Saves the position at the start of the drag, because ScrollBy measures from it.
        scroledPosStarted = scroledPos;
        scroled = true;
        SoundKeeper.soundKeeper.PlaySound("Hangar_StoreAcheivmentScroll", transform, 1);
    }
    public void ScrollTo(float yS)
    {
        scroledPos.y = yS;
    }
    public void ScrollBy(float yS)
    {
        // Adds the offset to the saved start and clamps to −16 … max + 15, which allows half a row
        // of overshoot at each end.
        scroledPos.y = scroledPosStarted.y + yS;
        scroledPos.y = Mathf.Clamp(scroledPos.y, -16.0f, max + 15);
    }
    public void ScrollStop()
    {
        // Snaps to the nearest row: y = 75 gives 75/32 ≈ 2.34, which rounds to 2, so uper = 2 and
        // y = 64.
        uper = Mathf.RoundToInt(scroledPos.y / 32.0f);
        if (uper < 0) { uper = 0; }
        scroledPos.y = uper * 32;
        scroled = false;
    }
    Vector3 vel1;
    public float max = 0;
    public int uper = 0; // смещение
    public void ShowPopup(Player.EquipmentItem it)
    {
        if(itemPupUpPrefab == null)
        {
            return;
        }
        // Placeholder items named "empty" or blank get no popup.
        if(it.name == "empty" || it.name == string.Empty)
        {
            return;
        }
        // An existing popup is asked to remove itself before a new one is created. Both branches
        // then instantiate the popup and destroy it at once if the prefab has no ItemPopUp
        // component.
        if (ItemPopUpControler != null)
        {
            ItemPopUpControler.Del();
            itemPopUpObj = Instantiate(itemPupUpPrefab) as Transform;
            if (ItemPopUpControler == null)
            {
                DestroyImmediate(itemPopUpObj.gameObject);
                return;
            }            
            // cam move
            if (cameraControler != null)
            {
                cameraControler.ToItemPopUp();
            }
            ItemPopUpControler.Show(it, this, 0.3f);
        }
        else
        {
            itemPopUpObj = Instantiate(itemPupUpPrefab) as Transform;
            if (ItemPopUpControler == null)
            {
                DestroyImmediate(itemPopUpObj.gameObject);
                return;
            }
            // cam move
            if (cameraControler != null)
            {
                cameraControler.ToItemPopUp();
            }
            ItemPopUpControler.Show(it, this, 0.3f);
        }
    }
    public void HidePopup()
    {
        // When the object exists but has no ItemPopUp, it is destroyed directly, because there is
        // no Del to call.
        if (ItemPopUpControler != null)
        {
            ItemPopUpControler.Del();
        }
        else
        {
            if (itemPopUpObj != null)
            {
                DestroyImmediate(itemPopUpObj.gameObject);
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // When not dragging and the top row plus five visible rows goes past the row count (for
        // example after switching to a shorter list), the position is snapped back. With counter =
        // 3 and uper = 4: 9 > 3, max is 0, so y is clamped to −16 … 15, rounded, and uper becomes
        // 0.
        if (!scroled)
        {
            if(uper + 5 > counter)
            {
                scroledPos.y = Mathf.Clamp(scroledPos.y, -16.0f, max + 15);
                uper = Mathf.RoundToInt(scroledPos.y / 32.0f);
                if(uper < 0) { uper = 0; }
                scroledPos.y = uper * 32;
            } 
        }
        scroledPos.y = Mathf.Clamp(scroledPos.y, -16.0f, max + 15);
        // vel1 carries SmoothDamp's velocity between frames; the container reaches scroledPos in
        // about 0.2 s.
        slotsObject.transform.localPosition = Vector3.SmoothDamp(slotsObject.transform.localPosition, scroledPos, ref vel1, 0.2f);
    }
    public void DrowSlot(Player.EquipmentItem item, float delay)
    {
        GameObject go;
        go = Instantiate(slotPrefab) as GameObject;
        if (go != null)
        {
            go.transform.parent = slotsObject;
            // Row n sits at y = −16 − 32n, so row 2 is at −80.
            go.transform.localPosition = new Vector3(-0.5f, -16 - 32 * counter, 0);
            StoreSlot slot;
            slot = go.GetComponent<StoreSlot>();
            if (slot != null)
            {
                slot.Item = item;
                slot.controler = this;
                // Rows below the current top appear later, by a tenth of a second per row past
                // uper; rows above it use no extra delay.
                int visibleRow = (counter - uper);
                if (visibleRow < 0) { visibleRow = 0; }
                slot.Show(visibleRow / 10.0f + delay);
                cur.Add(slot);
            }
        }
        if(soft != null)
        {
            // The clip list is refreshed after each new slot, so the new row is included in the
            // soft clip.
            soft.UpdateClipList();
        }
    }
}
