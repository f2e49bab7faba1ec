using UnityEngine;

/// <summary>
/// A part of a compound object: whatever touches it deals with the root damager.
/// </summary>
public class GameDamagerLinker : GameDamager
{
	public GameDamager rootDamager;

	void Start()
	{
		if (rootDamager != null)
		{
			side = rootDamager.side;
			cObj = rootDamager.cObj;
		}
	}

	public override void InDamage(float damag, GameDamager enemy, Vector3 pos)
	{
		if (rootDamager != null)
			rootDamager.InDamage(damag, enemy, pos);
	}

	public override void OutDamage(GameDamager enemy, Vector3 pos)
	{
		if (rootDamager != null)
			rootDamager.OutDamage(enemy, pos);
	}

	public override void Swamp(float time, GameDamager enemy)
	{
		if (rootDamager != null)
			rootDamager.Swamp(time, enemy);
	}
}
