using System.Linq;
using UnityEngine;

/// <summary>
/// The player's ship: hits lower the player's HP (unless a shield droid is up), are published as
/// GetDamag, and at zero HP the flight ends.
/// </summary>
public class GameDamagerShip : GameDamagerActive
{
	public Renderer render;
	public Color OriginalColor = Color.white;
	public Color invisibleColor = new Color(1, 1, 1, 0.2f);
	public GameObject endOfFlightPopup;

	bool Shielded
	{
		get
		{
			Player player = Mapper.mapper.player;
			int shipIndex = PlayerPrefs.GetInt("SelectShip", 0);
			var droids = Mapper.mapper.lootSystem != null ? Mapper.mapper.lootSystem.droids.AsEnumerable() : Enumerable.Empty<Player.EqupmentDroid>();
			if (shipIndex < player.angar.ships.Count)
				droids = droids.Concat(player.angar.ships[shipIndex].droids);
			return droids.Any(d => d != null && d.gameActive && d.droidType == StarSplitter.DroidType.HpModifier);
		}
	}

	public override void InDamage(float damag, GameDamager enemy, Vector3 pos)
	{
		if (enemy == null || enemy.side == side || dead || Mapper.mapper == null)
			return;
		Player player = Mapper.mapper.player;
		// While a shield droid is up the hit goes to it (it hears GetDamag), not to the HP.
		if (!Shielded)
			player.curHP -= Mathf.CeilToInt(damag);
		Player.triggerHandlerPublesher.GetDamag(enemy, damag);
		Player.syncPublesher.Synced();
		if (player.curHP <= 0 && !dead)
			EndOfFlight();
	}

	void EndOfFlight()
	{
		dead = true;
		Player.triggerHandlerPublesher.GameEnd();
		GameGlodal.Pause = true;
		if (endOfFlightPopup != null)
			Instantiate(endOfFlightPopup);
	}
}
