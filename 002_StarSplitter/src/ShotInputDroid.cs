using UnityEngine;

/// <summary>
/// Fires droids instead of missiles, handing the equipped droid item to each spawned GDADroid, and
/// marks the cooldown as already elapsed whenever the item is rebuilt.
/// </summary>
public class ShotInputDroid : ShotInput
{
	public override void RebuildProps()
	{
		base.RebuildProps();
        Item.timer = GameGlodal.GameTime - Item.countdown;
		timer=Item.timer;

	}
	public override void IniMissle(Shuter shuter)
	{
		GameObject droid = Instantiate(shuter.misslePrefab, shuter.weaponIniter.position, Quaternion.identity) as GameObject;
		if(droid==null) return;
        if (Item!= null)
            droid.name = Item.name;
		GDADroid script = droid.GetComponent<GDADroid>();
		if(script!=null)
		{
			script.droidItem =  item as Player.EqupmentDroid;
			script.Ini();
		}else
			Destroy(droid);
	}
}
