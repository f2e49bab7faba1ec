/*
 * Flying droid that heals the player once, when their HP gets low, and then dies, drawing an
 * energy beam to the ship while the player is hurt. Awake caches the player, Ini starts the Heal
 * coroutine, and Update adds ShowBeam on top of the base update each frame. The heal threshold
 * depends on MaxHP, which is read from the selected ship in the player's hangar plus any armor. A
 * heal raises curHP, clamps it, notifies the sync publisher and HP viewer, and floats a "+N HP"
 * label over the ship before Die removes the beam.
 */
using UnityEngine;

public sealed class GDADroidReanimator : GDADroidRandomFlying
{

	#region Fields

	/// <summary>The energy beam</summary>
	private GameObject energyBeam;
	/// <summary>The player</summary>
	private Player player;
	#endregion

	#region Parameters

	/// <summary>The health shower</summary>
	public GameObject healthShower;
	/// <summary>The energy beam prefab</summary>
	public GameObject energyBeamPrefab;

	#endregion

	#region Methods

	/// <summary>Awakes this instance.</summary>
	private void Awake()
    {
        // The player is cached before Ini runs; ShowBeam and MaxHP dereference it every frame.
        player = Mapper.mapper.player;
    }

	/// <summary>Updates this instance.</summary>
	public override void Update()
    {
        base.Update();
        ShowBeam();
    }

	/// <summary>Inis this instance.</summary>
	public override void Ini()
    {
        base.Ini();
        StartCoroutine(Heal());
    }

	/// <summary>Heals this instance.</summary>
	/// <returns>The heal.</returns>
	System.Collections.IEnumerator Heal()
    {
        // The loop continues only while the game is active and dead is false; a heal calls Die
        // right after.
        while (droidItem.gameActive && !dead)
        {
            // The wait comes before the first check, so the earliest heal is recoverPassTime
            // seconds after Ini.
            yield return new WaitForSeconds(droidItem.recoverPassTime);
            if (player == null || droidItem == null)
            {
                yield break;
            }

            // Small ships use a lower trigger: MaxHP 150 heals only below 10 HP, while MaxHP 300
            // heals below 45.
            if (MaxHP < 200)
            {
                if (player.curHP < 10 && !GameGlodal.Pause)
                {
                    var prevHP = player.curHP;
                    // Rounding up, a recoverPassHp of 12.3 gives 13; the clamp then caps the
                    // result at MaxHP.
                    player.curHP += Mathf.CeilToInt(droidItem.recoverPassHp);
                    player.curHP = Mathf.Clamp(player.curHP, 0, MaxHP);
                    Player.syncPublesher.Synced();
                    Mapper.mapper.hpViuwer.Heal();
                    var shipPosition = Mapper.mapper.curShip.transform.position;
                    // The shown amount is measured after clamping: curHP 5 with MaxHP 15 and a +13
                    // heal ends at 15, so the label reads +10 HP.
                    DisplayHealthShower(player.curHP - prevHP, shipPosition);
					Die();
                }
            }
            else
            {
                if (player.curHP < 45 && !GameGlodal.Pause)
                {
                    var prevHP = player.curHP;
                    player.curHP += Mathf.CeilToInt(droidItem.recoverPassHp);
                    player.curHP = Mathf.Clamp(player.curHP, 0, MaxHP);
                    Player.syncPublesher.Synced();
                    Mapper.mapper.hpViuwer.Heal();
                    var shipPosition = Mapper.mapper.curShip.transform.position;
                    DisplayHealthShower(player.curHP - prevHP, shipPosition);
					Die();
                }
            }
        }
    }

	/// <summary>Dies this instance.</summary>
	public override void Die()
    {  
		// The base death runs first, then the beam is removed, so no beam is left behind the
		// droid.
		base.Die();
        if (energyBeam != null)
        {
            Destroy(energyBeam);
        }
    }
    
	/// <summary>Gets the maximum hp.</summary>
	/// <value>The maximum hp.</value>
	private int MaxHP
    {
        get
        {
            // The ship index comes from the "SelectShip" preference, defaulting to 0; a hull of
            // 100 with armor 50.5 gives CeilToInt(150.5) = 151.
            var shipParams = player.angar.ships[PlayerPrefs.GetInt("SelectShip", 0)];
            return Mathf.CeilToInt(shipParams.hp + (shipParams.armor != null ? shipParams.armor.hp : 0));
        }
    }

	/// <summary>Shows the beam.</summary>
	private void ShowBeam()
    {
        // A dead player gets no beam.
        if (player.curHP <= 0)
        {
            if (energyBeam != null)
            {
                Destroy(energyBeam);
            }
            return;
        }
        // On the first hurt frame the beam is only created and parented to the droid; its line
        // endpoints are set from the next frame on.
        if (player.curHP < MaxHP)
        {
            if (energyBeam == null)
            {
                energyBeam = Instantiate(energyBeamPrefab, transform.position, transform.rotation) as GameObject;
                if (energyBeam != null)
                {
                    energyBeam.transform.parent = transform;
                }
            }
            else
            {
                var lineRenderer = energyBeam.GetComponent<LineRenderer>();
                // Each frame the line runs from the droid to the current ship.
                lineRenderer.SetPosition(0, transform.position);
                // ReSharper disable once PossibleNullReferenceException
                lineRenderer.SetPosition(1, Mapper.mapper.curShip.transform.position);
            }
        }
        else
        {
            // At full HP the beam is removed, and it is recreated if HP drops again.
            if (energyBeam != null)
            {
                Destroy(energyBeam);
            }
        }
    }

	/// <summary>Displays the health shower.</summary>
	/// <param name="health">The health.</param>
	/// <param name="initPos">The initial pos.</param>
	private void DisplayHealthShower(int health, Vector3 initPos)
    {
        if (healthShower != null)
        {
            // The label is parented to the ship camera and renders with it, drifts 10 units back
            // over 1.5 s, and is destroyed at 1.5 s.
            var shower = Instantiate(healthShower, initPos, Quaternion.identity) as GameObject;
            if (shower != null)
            {
                shower.transform.parent = Mapper.ShipCam.transform;
                var label = shower.GetComponent<exSpriteFont>();

                if (label != null)
                {
                    label.text = "+" + health + " HP";
                    label.renderCamera = Mapper.ShipCam;
                }

                iTween.MoveBy(shower, Vector3.back * 10, 1.5f);
                Destroy(shower, 1.5f);
            }
        }
    }

	#endregion
}
