using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The aim: locks on the nearest live enemy ahead of the ship that the ship camera sees, or rests
/// ahead of the ship; also keeps the list of live targets.
/// </summary>
public class TargetCursor : MonoBehaviour
{
	public class PotentialEnemy
	{
		public GameDamager gObject;

		public PotentialEnemy(GameDamager damager) { gObject = damager; }

		/// <summary>Still there and not yet killed.</summary>
		public bool IsActive
		{
			get { return gObject != null && !gObject.dead && gObject.gameObject.active; }
		}
	}

	public static PotentialEnemy Enemy;
	public static List<PotentialEnemy> potentialEnemys = new List<PotentialEnemy>();

	/// <summary>In tics: how far ahead the cursor rests, and how far it locks on.</summary>
	public float restDistance = 5f;
	public float lockDistance = 15f;

	void Awake()
	{
		potentialEnemys.Clear();
		Enemy = null;
	}

	void Update()
	{
		potentialEnemys.RemoveAll(e => e == null || e.gObject == null || e.gObject.dead);
		if (GameGlodal.Pause || Mapper.mapper == null || Mapper.mapper.curShip == null)
			return;
		Vector3 ship = Mapper.mapper.curShip.transform.position;
		Enemy = null;
		float best = Tic.UnitFromTic(lockDistance);
		foreach (PotentialEnemy e in potentialEnemys)
		{
			GameDamager d = e.gObject;
			if (!e.IsActive || d.side == GameDamager.ConflictSide.Player || d.cObj == GameDamager.ConflictObject.Loot
				|| d.cObj == GameDamager.ConflictObject.Missle || d.transform.position.z <= ship.z || !Seen(d.transform.position))
				continue;
			float dist = Vector3.Distance(ship, d.transform.position);
			if (dist < best)
			{
				best = dist;
				Enemy = e;
			}
		}
		transform.position = Enemy != null ? Enemy.gObject.transform.position : ship + Vector3.forward * Tic.UnitFromTic(restDistance);
	}

	static bool Seen(Vector3 p)
	{
		if (Mapper.ShipCam == null)
			return true;
		Vector3 s = Mapper.ShipCam.WorldToScreenPoint(p);
		return s.z > 0 && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
	}
}
