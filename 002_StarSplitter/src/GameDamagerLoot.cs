using UnityEngine;

/// <summary>
/// A pickup: the ship touching it picks it (OnPicked), which is published and removes it; anything
/// else may still destroy it.
/// </summary>
public class GameDamagerLoot : GameDamagerActive
{
	public override void Ini()
	{
		base.Ini();
		cObj = ConflictObject.Loot;
	}

	public override void OutDamage(GameDamager enemy, Vector3 pos)
	{
		if (enemy is GameDamagerShip)
			Pick();
		else
			base.OutDamage(enemy, pos);
	}

	public override void InDamage(float damag, GameDamager enemy, Vector3 pos)
	{
		if (enemy is GameDamagerShip)
			Pick();
		else
			base.InDamage(damag, enemy, pos);
	}

	void Pick()
	{
		if (dead)
			return;
		dead = true;
		OnPicked();
		Player.triggerHandlerPublesher.GetLoot(this);
		Destroy(root);
	}

	public virtual void OnPicked()
	{
	}
}
