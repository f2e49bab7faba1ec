/*
 * Builds a scrollable list of achievement slots from the player's achievement packs, snaps
 * scrolling to whole rows, and manages a single detail popup. Show syncs the player and creates
 * one slot per pack, stacked downward under slotsObject, then works out how far the list can
 * scroll. Scrolling must be called in the order ScrollStart, ScrollBy, ScrollStop. Update eases
 * slotsObject toward scroledPos every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchiveControler : MonoBehaviour {
	public Player				player;
	public Transform			slotsObject;
	public exSoftClip			soft;
	[HideInInspector]
	public List<AchiveSlot>		cur;
	public AngarCameraControll	cameraControler;
	private			bool		scroled		= false;
	private 		int 		slotCount;
	
	public 	GameObject 			slotPrefab;	
	public 	float	 			slotHeight	= 36;
	
	public 	int	 				counter		= 0;
	private Vector3 			scrollVelocity		= Vector3.zero;
	public	float				max			= 0;
	public 	int					uper		= 0;
	[HideInInspector]
	public Vector3				scroledPos 			= Vector3.zero;
	private Vector3				scroledPosStarted	= Vector3.zero;
	public	bool				watched		= false;
	
	public GameObject			achivePupUpPrefab;
	private GameObject 			achivePopUpObj;
	
	private AchivePopUp AchivePopUpControler {
		get { return achivePopUpObj==null?null:achivePopUpObj.GetComponent<AchivePopUp>();}
	}
	
	void Start () {
		// Rounds the scaled visible height to whole rows and then resizes the clip area to match:
		// with height 100, scale 1 and slotHeight 36, 2.78 rounds to 3 rows and the height becomes
		// 108.
		slotCount 	= Mathf.RoundToInt(soft.height*GuiScaler.ScaleFactor/slotHeight);
		soft.height = slotCount*slotHeight;
	}
	
	public void Show() {
		Show (0);
	}
	public void Show(float delay) {
		if (player!=null) {		
			counter	= 0;
			watched	= false;
			// Sync runs before achives is read, so the slots reflect the current state.
			player.Sync();
			foreach(Player.AchivePack	ach in player.achives) {
				DrowSlot(ach, delay);
				counter++;
			}
			foreach(AchiveSlot slot in cur) {
				slot.watch.State = slot.Achive.Watch;
			}
			// This is the scroll distance beyond the visible rows: 10 slots with 3 visible rows of
			// 36 give 360-108=252, and it is zero when every slot fits.
			max = counter>slotCount?counter*slotHeight-soft.height:0;
			if (AchivePopUpControler != null) {
				HidePopup();
			}
		}
	}		
	public void Hide () {
		// Each slot gets a removal delay of i/100 seconds, so the slots leave one after another,
		// while cur is emptied at once.
		for(int i = 0;i<cur.Count; i++) {
			AchiveSlot slot	= cur[i];
			slot.Del(i/100f);
		}
		cur.Clear();
	}
	
	#region - Scroling -
	public void	ScrollStart() {
		// ScrollBy offsets from this saved position, so ScrollStart must come first.
		scroledPosStarted	= scroledPos;
		scroled		= true;
		SoundKeeper.soundKeeper.PlaySound("Hangar_StoreAcheivmentScroll", transform, 1);
	}
	
	public void ScrollTo(float yS)	{
		scroledPos.y	= yS;
	}
	public void	ScrollBy(float yS) {
		scroledPos.y	= scroledPosStarted.y+yS;
		// Allows half a row of overscroll at each end: with slotHeight 36 and max 252, the range
		// is -18 to 269.
		scroledPos.y	= Mathf.Clamp(scroledPos.y, -slotHeight/2, max+slotHeight/2-1);
	}
	
	public void	ScrollStop() {		
		// Snaps to the nearest row: y 50 gives 1.39, which rounds to row 1, and y becomes 36.
		uper			= Mathf.RoundToInt(scroledPos.y/slotHeight);
		if (uper<0) uper = 0;
		scroledPos.y	= uper*slotHeight;		
		scroled			= false;
	}
	#endregion
	
	#region - PopUp -
	public void ShowPopup(Player.Achive ach) {
		if (achivePupUpPrefab==null) return;
		if (ach.name == "empty" || ach.name == string.Empty) return;
			// An open popup animates out over 0.5 seconds, so the new one waits 0.7 seconds
			// instead of 0.3.
			if (AchivePopUpControler != null) {
				AchivePopUpControler.Del ();
				achivePopUpObj	= Instantiate(achivePupUpPrefab) as GameObject;
				// A prefab without an AchivePopUp is destroyed at once and nothing is shown.
				if (AchivePopUpControler == null) {
					DestroyImmediate(achivePopUpObj);
					return;
				}
			if (cameraControler!=null) cameraControler.ToAchivePopUp();
			AchivePopUpControler.Show (ach, this, 0.7f);
		}
		else {	
			achivePopUpObj	= Instantiate(achivePupUpPrefab) as GameObject;
			if (AchivePopUpControler == null) {
				DestroyImmediate(achivePopUpObj);
				return;
			}
			if (cameraControler!=null) {
				cameraControler.ToAchivePopUp();
			}
			AchivePopUpControler.Show (ach, this, 0.3f);
		}		
	}
	
	public void HidePopup() {
		if (AchivePopUpControler == null) {
			if (achivePopUpObj != null) DestroyImmediate(achivePopUpObj);
			return;
		}
		AchivePopUpControler.Del();
	}
	#endregion
	
	#region - update -
	void Update () {
		// Re-snaps to a row when not dragging and the visible rows reach past the last slot.
		if (!scroled&&(uper+slotCount>counter)) {
			scroledPos.y	= Mathf.Clamp(scroledPos.y, -slotHeight/2, max+slotHeight/2-1);
			uper			= Mathf.RoundToInt(scroledPos.y/slotHeight);
			if (uper<0) uper = 0;
			scroledPos.y	= uper*slotHeight;	
		}
		scroledPos.y	= Mathf.Clamp(scroledPos.y, -slotHeight/2, max+slotHeight/2-1);
		// scrollVelocity carries over between frames so SmoothDamp eases over about 0.2 seconds.
		if (slotsObject!=null) slotsObject.transform.localPosition = Vector3.SmoothDamp(slotsObject.transform.localPosition, scroledPos, ref scrollVelocity, 0.2f);
	}
	#endregion
	
	#region - Drowing -
	public void DrowSlot(Player.AchivePack achive, float delay) {					
		GameObject newSlot = Instantiate(slotPrefab) as GameObject;		
		
		if (newSlot != null) {
			newSlot.transform.parent		= slotsObject;
			// Slot centres sit half a row below each row start: counter 0 gives -18, counter 1
			// gives -54.
			newSlot.transform.localPosition = new Vector3(0, -(slotHeight/2 + slotHeight*counter), 0);
			AchiveSlot slot = newSlot.GetComponent<AchiveSlot>();
			if (slot != null) {
				slot.Achive = achive;
				slot.controler = this;
				// Rows above the top visible row get no extra delay, and each lower row adds 0.1
				// seconds: counter 5 with uper 2 adds 0.3 seconds.
				int rowDelay	= counter-uper;
				if (rowDelay<0) rowDelay = 0;
				slot.Rebuild();
				slot.Show(rowDelay/10f + delay);
				cur.Add(slot);
			}
		}
		if (soft != null) {
			soft.UpdateClipList();
		}
	}
	#endregion	
	
	/// <summary>
	/// Returns true only on the first true call until a false call or Show resets watched, and a
	/// false call always returns true.
	/// </summary>
	public bool SetWatch(bool b) {
		if (b) {
			if (watched) return false;
			watched	= true;
			return true;
		} else {
			watched	= false;
			return true;
		}
	}
	/// <summary>
	/// Disables the slots' colliders, which ignores taps until UnlockSlots runs.
	/// </summary>
	public void LockSlots() {
		if (cur==null) return;
		foreach(AchiveSlot slot in cur)slot.gameObject.collider.enabled = false;
	}
	
	public void UnlockSlots() {
		if (cur==null) return;
		foreach(AchiveSlot slot in cur)slot.gameObject.collider.enabled = true;
	}
}
