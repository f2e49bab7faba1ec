using UnityEngine;

/// <summary>
/// The beam's root follows the gun barrel. The far end and the hit collider creep toward the
/// target, so the beam extends over time instead of snapping to full length.
/// </summary>
public class GDAMissleMegaLaser : GDAMissle
{
	public LineRenderer line;
	
	//Время после которого луч начинает исчезать
	public float missTime;
	
	private Vector3 vel;
	
	//позиция пушки которой перемещается луч
	private Transform barrel;
	
	private SphereCollider _myCollider;
	
	public override void Ini()
	{
		_myCollider=this.collider as SphereCollider;
		
		_laser=true;
		
		barrel=GameObject.Find("barrel1").transform;
		
		_virtualpos=barrel.position;
		
		// Without a cursor target, or for an enemy laser, the lifetime is cut to missTime. This is
		// set before base.Ini() runs.
		if(TargetCursor.Enemy==null)
			life=missTime;
				
		if(side==ConflictSide.Enemy) 			                            //Если создался вражеский лазер			
			life=missTime;														//То лазер исчезнет через missTime сек
		base.Ini();
	}
	
	public override void Move()
	{
		base.Move();
		
		root.transform.position=barrel.position;							//Луч будет перемещаться за файрпоинтом пушки
		
		// The far end moves at 10 * colSpeed units per second toward targetPosition.
		_virtualpos=Vector3.MoveTowards(_virtualpos,targetPosition,10*colSpeed*Time.deltaTime);
		
		Vector3 _localPos;
		
		// The line and collider are positioned relative to root, which sits on the barrel. For
		// example, barrel (1,0,0) and end (1,0,5) give a local end of (0,0,5).
		_localPos.x=_virtualpos.x-barrel.position.x;
		_localPos.y=_virtualpos.y-barrel.position.y;
		_localPos.z=_virtualpos.z-barrel.position.z;
	
		if(root!=null)													//луч будет виден на протяжении всего полёта
			line.SetPosition(0,new Vector3(0,0,0));
		if(emiter!=null)												
			line.SetPosition(1,_localPos);
		if(collider!=null)
			_myCollider.center=_localPos;
	}
}
