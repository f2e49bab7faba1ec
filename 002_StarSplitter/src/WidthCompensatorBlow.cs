using UnityEngine;

/// <summary>
/// A blast: hands its damage, radius and time to its GameDamagerBlow and sets it off.
/// </summary>
public class WidthCompensatorBlow : WidthCompensator
{
	public float damag;
	public float radius;
	public float time;

	public override void Ini()
	{
		GameDamagerBlow blow = damager as GameDamagerBlow;
		if (blow != null)
		{
			blow.damag = damag;
			blow.radius = radius;
			blow.time = time;
		}
		if (damager != null)
			damager.Ini();
	}
}
