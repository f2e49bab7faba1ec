/*
 * Attaches a bomb to a tracked enemy. Each frame it follows the enemy at the LocalPos offset and
 * removes itself once the enemy object is gone or inactive. Blow spawns the explosion prefab,
 * passes damage, radius and time to its WidthCompensatorBlow and initialises it.
 */
using UnityEngine;

public sealed class BombDetonator : MonoBehaviour{    
    public GameObject blow;
	public TargetCursor.PotentialEnemy Enemy {get;set;}
	public float Damag {get;set;}
	public float Radius  {get;set;}
	public float Time {get;set;}
	public Vector3 LocalPos {get;set;}
	
	private void Start() {
		if (particleEmitter!=null)
			particleEmitter.Emit();
	}
	
	public void Update() {
		if (Enemy!=null && Enemy.gObject!=null) {
			transform.position = LocalPos + Enemy.gObject.transform.position;
		}
		
		if (Enemy !=null && (Enemy.gObject==null || !Enemy.IsActive)) {
			//исчезание
			Destroy(gameObject);
		}
	}
	
	public void Blow() {
		if (blow!=null) {
			var blowObj = Instantiate(blow,transform.position,Quaternion.identity) as GameObject; 
			if (blowObj!=null) {
				var blowDmg = blowObj.GetComponent<WidthCompensatorBlow>();
			    if (blowDmg!=null) {
					blowDmg.damag = Damag;
					blowDmg.radius = Radius;
					blowDmg.time = Time;
					
					blowDmg.Ini();
				}
			}
			// The bomb is removed only when a blow prefab is set; without one it stays in place.
			Destroy(gameObject);
		}
	}
}
