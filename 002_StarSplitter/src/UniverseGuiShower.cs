/*
 * Builds and tears down the universe screen's side panels on demand. ShowMissions makes one
 * MissionSlot from the prefab for each purchased mission, stacks them downward and staggers the
 * value each gets. HideMissions and every rebuild hide the old slots through ClearSlots.
 * ShowVendors writes each vendor's name and reputation into the font at the same index. The
 * mission popup is one instance, replaced on each show.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The universe screen's side panels: the missions in progress (one MissionSlot each), the
/// vendors with their respect, and the mission popup.
/// </summary>
public class UniverseGuiShower : MonoBehaviour
{
	[HideInInspector] public Player player;
	[HideInInspector] public AngarCameraControll cameraControll;
	[HideInInspector] public GameObject popupObject;

	public MissionInput missionInput;
	public VendorsInput vendorsInput;
	public IconShower missionsPanel;
	public IconShower vendorsPanel;
	public GameObject missionSlotPrefab;
	public Transform missionSlots;
	public float slotHeight = 40;
	public GameObject popupPrefab;
	public exSpriteFont[] vendorRespects;

	private readonly List<MissionSlot> slots = new List<MissionSlot>();

	public void ShowMissions()
	{
		// Clearing first keeps repeated calls from stacking a second set of slots.
		ClearSlots();
		if (missionInput != null) missionInput.iconState = MissionInput.State.Vis;
		if (missionsPanel != null) missionsPanel.Show();
		if (player == null || missionSlotPrefab == null) return;
		foreach (Player.Mission mission in player.missions)
		{
			if (mission.State != Player.Item.AvalibleState.Purchased) continue;
			var go = (GameObject)Instantiate(missionSlotPrefab);
			go.transform.parent = missionSlots;
			// Slots stack downward by index: with slotHeight 40 the third slot sits at y = -80 and
			// is shown with 0.2 as its second argument.
			go.transform.localPosition = new Vector3(0, -slotHeight * slots.Count, 0);
			MissionSlot slot = go.GetComponent<MissionSlot>();
			slot.universeGuiShower = this;
			// A progress of 0.456 becomes "46%".
			slot.progress = (player.triggers.GetProgressCur(mission.purchaseTrigger) * 100f).ToString("0") + "%";
			slot.Show(mission, slots.Count * 0.1f);
			slots.Add(slot);
		}
	}

	public void HideMissions()
	{
		ClearSlots();
		if (missionInput != null) missionInput.iconState = MissionInput.State.Invis;
		if (missionsPanel != null) missionsPanel.Hide();
	}

	private void ClearSlots()
	{
		foreach (MissionSlot slot in slots)
			if (slot != null) slot.Hide();
		slots.Clear();
	}

	public void ShowVendors()
	{
		if (vendorsInput != null) vendorsInput.iconState = VendorsInput.State.Vis;
		if (vendorsPanel != null) vendorsPanel.Show();
		if (player == null || vendorRespects == null) return;
		// Stops at the shorter of the font array and the vendor list; a null font is skipped.
		for (int i = 0; i < vendorRespects.Length && i < player.vendors.Count; i++)
			if (vendorRespects[i] != null)
				vendorRespects[i].text = player.vendors[i].localizedName + ": " + player.vendors[i].reputation;
	}

	public void HideVendors()
	{
		if (vendorsInput != null) vendorsInput.iconState = VendorsInput.State.Invis;
		if (vendorsPanel != null) vendorsPanel.Hide();
	}

	public void ShowMissionPopup(Player.Mission mission)
	{
		// Only one popup exists at a time, because the old one is destroyed first.
		HidePopup();
		if (popupPrefab == null || mission == null) return;
		popupObject = (GameObject)Instantiate(popupPrefab);
		MissionPopUp popUp = popupObject.GetComponent<MissionPopUp>();
		if (popUp != null)
		{
			popUp.player = player;
			popUp.Show(mission);
		}
	}

	public void HidePopup()
	{
		if (popupObject != null) Destroy(popupObject);
		popupObject = null;
	}
}
