/*
 * Base for droids: Ini plays the droid music, subscribes to player trigger events and copies hp
 * from droidItem; Update counts LifeTimer and removes the droid after droidItem.time; Move keeps
 * root on the current ship. A GameEnd event kills the droid, and Die marks its equipment item
 * inactive.
 */
using UnityEngine;

public class GDADroid : GameDamagerActive
{
	public Player.EqupmentDroid droidItem;
	
	public override void Ini()
	{
		
		SoundKeeper.soundKeeper.PlayMusic("Droid_theme", 0.3f, 1);
		if (Player.triggerHandlerPublesher != null)
		{
			Player.triggerHandlerPublesher.RaiseTriggerHandlerEvent += OnTriggerEvent; 	
		}
		
		// Without droidItem the droid stays inactive: moveActive stays off, so Update does not read it.
		if (droidItem == null)
			return;
		hp = droidItem.hp;
		// Stays true while the droid is in play; Die clears it and the healer's loop reads it.
		droidItem.gameActive = true;
		moveActive = true;
		LifeTimer = 0;
		
	}
	
	void OnTriggerEvent(object sender, Player.TriggerHandlerEventArgument eventArgs)
	{
		if (eventArgs.type == Player.TriggerHandlerEventArgument.EventType.GameEnd)
		{
			Die();
		}
	}
	
	public int CurrentShip {
		get {
			// Selected ship index from PlayerPrefs, 0 if unset.
			return PlayerPrefs.GetInt("SelectShip", 0);
		}
	}
	
	public override void Update()
	{
		base.Update();
		if(moveActive && !GameGlodal.Pause)
		{
			LifeTimer += Time.deltaTime;
			if(LifeTimer >= droidItem.time)
				Remove();
		}
	}
	protected float LifeTimer{get;set;}
	public override void Move()
	{
		if (root == null)
		{
			return;
		}
		
		if (Mapper.mapper.curShip == null)
		{
			return;
		}
		
		root.transform.position = Mapper.mapper.curShip.transform.position;
		
	}
	public virtual void Remove()
	{
		Die();
	}
	public override void Die()
	{
		if (droidItem != null)
			droidItem.gameActive = false;
		base.Die();
	}	
	public virtual void OnDestroy()
	{
		if (Player.triggerHandlerPublesher != null)
		{
			Player.triggerHandlerPublesher.RaiseTriggerHandlerEvent -= OnTriggerEvent;	
		}
			
	}
}
