/*
 * Supplies a do-nothing default for every handler hook, so a subclass overrides only the events it
 * counts. A handler's state is the pair progressValue and progressMax. GetSaves copies that pair
 * into a new ParammSaver and SetSaves copies it back. The progress getters report both values
 * clamped to 0..1 for whatever trigger name is asked.
 */
using UnityEngine;
using static Player;

/// <summary>
/// Base of every trigger handler. Player.triggerHandlerPublesher calls the On… methods of active
/// handlers; progress is 0..1 for the trigger named.
/// </summary>
public class TriggerHandler:MonoBehaviour {

	/// <summary>
	/// Subclasses read and set triggers through player.triggers, so this must be assigned before
	/// their checks run.
	/// </summary>
	public Player player;
	public float progressValue;
	public float progressMax;

	/// <summary>
	/// Starts true here; TriggerHandlerMission's constructor starts it false instead.
	/// </summary>
	protected bool active = true;
	public bool Active {
		get { return active; }
		set { active = value; }
	}

	#region Events

	public virtual void OnAppStart() {}
	public virtual void OnAngarStart() {}
	public virtual void OnAngarUpdate() {}
	public virtual void OnAngarEnd() {}
	public virtual void OnGameStart() {}
	public virtual void OnGameUpdate() {}
	public virtual void OnGameEnd() {}
	public virtual void OnDestroyObj(GameDamager emiter,GameDamager target) {}
	public virtual void OnSetDamag(GameDamager emiter,GameDamager target,float count) {}
	public virtual void OnGetDamag(GameDamager damager,float count) {}
	public virtual void OnGetLoot(GameDamager lootDamager) {}
	public virtual void OnUseItem(Item item) {}
	public virtual void OnEqupItem(EquipmentItem item) {}
	public virtual void OnBuyItem(Item item,int count) {}
	public virtual void OnCompliteMission(Mission mission) {}
	public virtual void OnCompliteAchive(Achive achive) {}

	#endregion

	/// <summary>
	/// The trigger name is ignored at this level: a progressMax of 2.5 reports 1 and a negative one
	/// reports 0.
	/// </summary>
	public virtual float GetTriggerProgressMax(string tr) {
		return Mathf.Clamp01(progressMax);
	}

	public virtual float GetTriggerProgressCur(string tr) {
		return Mathf.Clamp01(progressValue);
	}

	public virtual ParammSaver GetSaves() {
		return new ParammSaver {progressValue = progressValue,progressMax = progressMax};
	}

	/// <summary>
	/// A null saver leaves the current progress as it is.
	/// </summary>
	public virtual void SetSaves(ParammSaver s) {
		if (s==null)
			return;

		progressValue = s.progressValue;
		progressMax = s.progressMax;
	}

	public virtual void ResetProgress() {
		progressValue = 0;
		progressMax = 0;
	}
}
