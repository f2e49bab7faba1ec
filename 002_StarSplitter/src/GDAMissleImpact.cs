/*
 * A straight projectile that moves toward targetPosition at colSpeed units per second. Ini emits 6
 * muzzle particles and enables tracking for droid and enemy shots, and for player shots only when
 * the cursor has a target. Die plays a sound unless it is empty.
 */
using UnityEngine;

public sealed class GDAMissleImpact:GDAMissle
{
	public override void Ini ()
	{
		base.Ini ();
			//огонь от выстрела
			if (particleEmitter != null) {
				for (int i=0; i<=5; i++) {
					particleEmitter.Emit ();
				}
			}

		switch(owner){
			case(WeaponOwner.Droid):
				targeting = true;
			break;
			case(WeaponOwner.Enemy):
				targeting = true;
			break;
			case(WeaponOwner.Player):
				if(TargetCursor.Enemy != null){
					targeting = true;
				}
			break;
		}
	}

	public override void Move ()
	{
		base.Move ();


		root.transform.position = Vector3.MoveTowards (root.transform.position, targetPosition, colSpeed * Time.deltaTime);
	}

	public override void Die ()
	{
		base.Die ();

		if (soundOnDeath == string.Empty) {
			return;
		} else {
			SoundKeeper.soundKeeper.PlaySound (soundOnDeath, transform, 1);
		}
	}
}
