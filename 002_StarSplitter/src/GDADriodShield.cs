/*
 * Shield droid that sizes its particle effect for the selected ship, absorbs each hit the player
 * takes with its own hp, and passes any excess to the ship while flashing damageColor for 0.3 s.
 * It subscribes to player damage events in Ini and unsubscribes in OnDestroy, which Die also
 * calls.
 */
using System;
using UnityEngine;
using System.Collections;

public sealed class GDADriodShield : GDADroid
{
	
	[Serializable]
	public sealed class EmiterParameter
	{
		public Vector3 EmitterScale;
		public float EmitMaxSize;
		/// <summary>
		/// Always half of EmitMaxSize.
		/// </summary>
		public float EmitMinSize { get { return EmitMaxSize/2; } }
	}
	
	const string ShaderColorName = "_TintColor";
	public EmiterParameter[] emiterParams;
	public Color normalColor;
	public Color damageColor;
	
	public override void Ini()
	{
		base.Ini();
		InitParticleSystem();
		
		Player.triggerHandlerPublesher.RaiseTriggerHandlerEvent += OnGetDamag;
	}
	
	void InitParticleSystem()
	{
		// CurrentShip indexes emiterParams; a ship with no entry keeps the prefab's scale.
		if (emiterParams.Length > CurrentShip)
		{
			transform.localScale = emiterParams[CurrentShip].EmitterScale;
		}
		
		if (particleEmitter != null)
		{
			// Sizes come from the ship's entry, under the same length check as the scale.
			if (emiterParams.Length > CurrentShip)
			{
				particleEmitter.maxSize = emiterParams[CurrentShip].EmitMaxSize;
				particleEmitter.minSize = emiterParams[CurrentShip].EmitMinSize;
			}
			for (int i = 0; i < 5; ++i)
			{
				particleEmitter.Emit();
			}
		}
		
		renderer.material.SetColor(ShaderColorName, normalColor);
	}
	
	void OnGetDamag(object sender, Player.TriggerHandlerEventArgument eventArgs)
	{
		if (eventArgs.type == Player.TriggerHandlerEventArgument.EventType.GetDamag)
		{
			StartCoroutine(SetDamagColor());
			// The shield's hp before the hit: only what it could not hold is passed to the ship.
			float held = hp;
			InDamage(eventArgs.count, eventArgs.damagerEmiter, Vector3.zero);
			
			// Shield at 30 hp taking 50 passes 20 to the ship; taking 20 passes nothing.
			if (eventArgs.count > held)
			{
				GameDamagerShip gameDamagerShip = Mapper.mapper.curShip.GetComponent<GameDamagerShip>();
				if (gameDamagerShip != null)
				{
					gameDamagerShip.InDamage(eventArgs.count-held, eventArgs.damagerEmiter, Vector3.zero);	
				}
			}
		}
	}
	
	IEnumerator SetDamagColor()
	{
		renderer.material.SetColor(ShaderColorName, damageColor);
		yield return new WaitForSeconds(0.3f);
		renderer.material.SetColor(ShaderColorName, normalColor);
	}
	
	public override void OnDestroy()
	{
		if (Player.triggerHandlerPublesher != null)
		{
			Player.triggerHandlerPublesher.RaiseTriggerHandlerEvent -= OnGetDamag;
		}
		base.OnDestroy();
	}
	
	public override void Die()
	{
		// Unsubscribes before dying; base.OnDestroy also removes the GameEnd handler.
		OnDestroy();
		base.Die();
	}
}
