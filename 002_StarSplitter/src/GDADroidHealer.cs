/*
 * Droid that heals the player every recoverPassTime seconds by recoverPassHp rounded up, capped at
 * the ship's maximum, shows a floating "+N HP" label, and draws a beam to the ship while the
 * player is below full hp. The Heal coroutine starts in Ini and runs while the item is active and
 * the droid alive.
 */
using UnityEngine;
using System.Collections;

public sealed class GDADroidHealer : GDADroidRandomFlying
{
	public GameObject healthShower;
	
	private Player player;
	public GameObject energyBeamPrefab;
	private GameObject energyBeam;
	
	void Awake()
	{
		// Cached in Awake, before Ini starts Heal.
		player = Mapper.mapper.player;
	}

	public override void Update ()
	{
		base.Update ();
		ShowBeam();
	}
	
	public override void Ini()
	{
		base.Ini();
		StartCoroutine(Heal());
	}
	
	IEnumerator Heal()
	{
		while (droidItem.gameActive && !dead)
		{
			yield return new WaitForSeconds(droidItem.recoverPassTime);
			if (player == null)
			{
				yield break;
			}
			
			if (droidItem == null)
			{
				yield break;
			}
			if (player.curHP < MaxHP && !GameGlodal.Pause)
			{
				int prevHP = player.curHP;
				player.curHP += Mathf.CeilToInt(droidItem.recoverPassHp);
				// With max 100, current 95 and recovery 10, hp becomes 100 and the label shows +5,
				// as it uses the real difference.
				player.curHP = Mathf.Clamp(player.curHP, 0, MaxHP);
				Player.syncPublesher.Synced();
				Mapper.mapper.hpViuwer.Heal();
				Vector3 shipPosition = Mapper.mapper.curShip.transform.position;
				DisplayHealthShower(player.curHP - prevHP, shipPosition);
			}
		}
        yield break;
    }
	
	public override void Die ()
	{
		base.Die();
		if (energyBeam != null)
		{
			Destroy(energyBeam);
		}
	}
	
	int MaxHP
	{
		get
		{
			var shipParams = player.angar.ships[PlayerPrefs.GetInt("SelectShip", 0)];
            // Ship hp plus armor hp when armor is fitted, rounded up.
            return Mathf.CeilToInt(shipParams.hp + (shipParams.armor != null ? shipParams.armor.hp : 0));
		}
	}
	
	void ShowBeam()
	{
		if (player.curHP <= 0)
		{
			return;
		}
		
		// The beam is created on the first damaged frame; its ends are set from the next frame on.
		if (player.curHP < MaxHP)
		{
			if (energyBeam == null)
			{
				energyBeam = Instantiate(energyBeamPrefab, transform.position, transform.rotation) as GameObject;
				if (energyBeam != null)
					energyBeam.transform.parent = transform;
			}
			else
			{
				var lineRender = energyBeam.GetComponent<LineRenderer>();
				lineRender.SetPosition(0, transform.position);
				lineRender.SetPosition(1, Mapper.mapper.curShip.transform.position);
			}
		}
		else
		{
			if (energyBeam != null)
			{
				Destroy(energyBeam);
			}
		}
	}

	void DisplayHealthShower(int health, Vector3 initPos)
	{
		if (healthShower != null)
		{
			GameObject shower = Instantiate(healthShower, initPos, Quaternion.identity) as GameObject;
			if (shower != null)
			{
				shower.transform.parent = Mapper.ShipCam.transform;
				exSpriteFont label = shower.GetComponent<exSpriteFont>();
				if (label != null)
				{
					label.text = "+" + health.ToString() + " HP";
					label.renderCamera = Mapper.ShipCam;
				}
				
				// The label drifts back 10 units over 1.5 s and is destroyed at the same moment.
				iTween.MoveBy(shower, Vector3.back*10, 1.5f); 
				Destroy(shower, 1.5f);
			}
		}
	}
}
