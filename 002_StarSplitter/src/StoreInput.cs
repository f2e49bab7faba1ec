/*
 * Toggles a store panel from an icon. A press flips between visible and hidden, slides the panel's
 * viewport x between 1 and 1.5, tells StoreControler to show or hide, and runs a color tween to
 * mark the press. Opening the store also opens the inventory if it was closed and marks it as
 * opened by the shop, so closing the store closes the inventory only when the shop opened it. The
 * named tweens Presser and ShowInv are stopped before each new one starts so animations don't
 * stack.
 */
using UnityEngine;

public class StoreInput : IconInput
{
	public enum State { Invis, Vis }
	
	public StoreInput.State iconState;
	public Color colorIdle;
	public Color colorPres;
	public Color colorPresActive;
	public Color colorActive;
	
	public exViewportPosition positioner;
	public InventoryInput inventory;
	
	public StoreControler controler;
	
	/// <summary>
	/// Color for the press tween. DoIt has already flipped the state, so Vis here means the store
	/// has just opened.
	/// </summary>
	void Tap(float f)
	{
		switch(iconState)
		{
		case StoreInput.State.Vis:
			sprite.color = Color.Lerp(colorIdle, colorPres, f);
			break;
		case StoreInput.State.Invis:
			sprite.color = Color.Lerp(colorActive, colorPresActive, f);
			break;
		}
	}
	
	void StopTap(float f)
	{
		switch(iconState)
		{
		case StoreInput.State.Invis:
			sprite.color = Color.Lerp(colorIdle, colorPresActive, f);
			break;
		case StoreInput.State.Vis:
			sprite.color = Color.Lerp(colorActive, colorPres, f);
			break;
		}
	}
	
	void RemoteTap(float f)
	{
		sprite.color = Color.Lerp(colorActive, colorIdle, f);
	}
	
	protected override void DoIt()
	{
		iTween.StopByName(gameObject, "Presser");
		SwitchState();
		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"name","Presser",
				"from",0f,
				"to",1f,
				"time",0.5f,
				"onupdate","Tap",
				"looptype",iTween.LoopType.none
			)
		);		
	}
	
	protected override void StopIt()
	{
		base.StopIt();
		iTween.StopByName(gameObject, "Presser");
		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"name","Presser",
				"from",1f,
				"to",0f,
				"time",0.5f,
				"onupdate","StopTap",
				"looptype",iTween.LoopType.none
			)
		);
	}
	
	
	/// <summary>
	/// Lets other inputs toggle the store without a press, using RemoteTap's fade from colorActive
	/// to colorIdle.
	/// </summary>
	public void SwitchStateRemout()
	{
		iTween.StopByName(gameObject, "Presser");
		SwitchState();
		
		iTween.ValueTo(
			gameObject,
			iTween.Hash(
			"name","Presser",
			"from",0f,
			"to",1f,
			"time",0.5f,
			"onupdate","RemoteTap",
			"looptype",iTween.LoopType.none
			)
		);		
	}
	
	void SwitchState()
	{
		switch(iconState)
		{
		case State.Invis:
			SwitchState(true);
			break;
		case State.Vis:
			SwitchState(false);
			break;
		}
	}
	

	public void SwitchState(bool b)
	{
		if(b)
		{
			ShowStore();
			iconState = StoreInput.State.Vis;
			if(inventory != null && inventory.iconState == InventoryInput.State.Invis)
			{
				inventory.SwitchStateRemout();
				inventory.byShop = true;
			}
		}
		else
		{
			HideStore();
			iconState = StoreInput.State.Invis;
			if(inventory != null && inventory.byShop == true && inventory.iconState == InventoryInput.State.Vis)
			{
				inventory.SwitchStateRemout();
			}
		}
	}
	/// <summary>
	/// Tracks whether the panel has been slid out; it starts true so the first ShowStore goes
	/// ahead.
	/// </summary>
	bool removed=true;
	public void ShowStore()
	{
		ShowStore(0);
	}
	
	public void ShowStore(float t)
	{
		iTween.StopByName(gameObject, "ShowInv");
		// Skips a repeated show while the panel is already in. SwitchState(true) calls this before
		// it sets the state to Vis, so the state here is still the old one.
		if(iconState == State.Invis && removed==false) return;
		removed = false;
		// A time of 0 places the panel at x 1 at once after delay t, while hiding slides it out
		// over 0.1 seconds.
		iTween.ValueTo(
			gameObject,
			iTween.Hash("name","ShowInv",
				"delay",t,
				"from",1.5f,
				"to",1f,
				"time",0f,
				"onupdate","StoreMove",
				"looptype",iTween.LoopType.none,
				"easetype",iTween.EaseType.linear)
		);
		if(controler!=null)
			controler.Show(t);
		
		

	}
	
	public void HideStore()
	{
		iTween.StopByName(gameObject, "ShowInv");
		if(iconState == State.Vis && removed==true) return;
		removed = true;
		iTween.ValueTo(
			gameObject,
			iTween.Hash("name","ShowInv",
				"from",1f,
				"to",1.5f,
				"time",0.1f,
				"onupdate","StoreMove",
				"looptype",iTween.LoopType.none,
			"easetype",iTween.EaseType.linear)
		);
		if(controler!=null)
			controler.Hide();
	}
	
	void Removing(bool b)
	{
		removed = b;
	}
	
	/// <summary>
	/// Changes only the viewport x; without a positioner the tween has no visible effect.
	/// </summary>
	void StoreMove(float f)
	{
		if(positioner!=null)
			positioner.x = f;
	}
}
