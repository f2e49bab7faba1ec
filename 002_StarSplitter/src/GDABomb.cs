    /*
     * Base class for bombs fired as missiles. Ini plays the birth sound and, for player shots,
     * aims past the cursor. Each Move spins the bomb model and removes the bomb once it is 10
     * units behind the camera. Subclasses call Blow to spawn the explosion with collision damage,
     * radius, time and weapon item.
     */
    using UnityEngine;
    
    public abstract class GDABomb : GDAMissle {
        public GameObject blow;
		public GameObject bomb;
		public float blowRadius = 2f;
		public float blowTime = 2f;
		
		public float animationSpeed = 5;
		private Vector3 animAngle;
		
        public override void Ini() {
			
			SoundKeeper.soundKeeper.PlaySound(soundOnBirth,transform,1f);
			
            base.Ini();
            destroyIfBehindShip = false;
			
			switch (owner) {
			case WeaponOwner.Player:
			{
				float aimLength = (Mapper.mapper.targetCursor.position - ShipPosition).magnitude + Tic.UnitFromTic(4f);
				targetVector = emiter.position + (Mapper.mapper.targetCursor.position-emiter.position).normalized*aimLength;	
				break;
			}
			}
			
			DieOnTargetPos = false;
			
			animAngle = AnimationAngle;
        }
		
		/// <summary>
		/// Gives a random spin axis with each component in 0.5..1.
		/// </summary>
		protected virtual Vector3 AnimationAngle {get{
			return new Vector3(Random.Range(0.5f,1f),Random.Range(0.5f,1f),Random.Range(0.5f,1f));
		}}
		
		
        public override void Move() {
			
			if (bomb!=null) {
				// The rotation is applied per frame and is not scaled by deltaTime.
				bomb.transform.Rotate(animAngle*animationSpeed);	
			}
			
            base.Move();
			
			if (root.transform.position.z < Mapper.ShipCam.transform.position.z -10) {
				// Calling base.Die directly skips the exploding Die overrides of subclasses, so a
				// bomb left behind vanishes without blowing up.
				base.Die ();
				return;
			}
        }
		
		protected void Blow() {
			if (blow!=null) {
				var blowObj = Instantiate(blow,root.transform.position,Quaternion.identity) as GameObject; 
				if (blowObj!=null) {
					var blowDmg = blowObj.GetComponent<WidthCompensatorBlow>();
				    if (blowDmg!=null) {
						blowDmg.damag = colisionDamag;
						blowDmg.radius = blowRadius;
						blowDmg.time = blowTime;
						
						var blowDamager = blowDmg.damager as GameDamagerBlow;
						if (blowDamager!=null) {
							blowDamager.WeaponItem = WeaponItem;
						}
						
						blowDmg.Ini();
					}
				}
			}
		}
		
    }
