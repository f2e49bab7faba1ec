using UnityEngine;

/// <summary>
/// The hangar's ship carousel (on the platforms): a sideways swipe picks the next or previous
/// ship, kept in "SelectShip"; the last owned ship picked is kept in "SelectAvalebleShip".
/// </summary>
public class ShipAngareScroller : IconInput
{
	public Player player;
	public Transform carousel;
	public float spacing = 10;
	public exSpriteFont shipName;
	[HideInInspector] public int selectShip;

	private Vector3 vel;

	public override void Start()
	{
		base.Start();
		selectShip = PlayerPrefs.GetInt("SelectShip", 0);
	}

	protected override void StopIt()
	{
		float dx = input.DeltPosition.x;
		if (Mathf.Abs(dx) < Screen.width * 0.05f || player == null) return;
		int count = player.angar.ships.Count;
		selectShip = Mathf.Clamp(selectShip + (dx < 0 ? 1 : -1), 0, Mathf.Max(0, count - 1));
		PlayerPrefs.SetInt("SelectShip", selectShip);
		if (count > selectShip && player.angar.ships[selectShip].State == Player.Item.AvalibleState.Purchased)
			PlayerPrefs.SetInt("SelectAvalebleShip", selectShip);
		if (SoundKeeper.soundKeeper != null) SoundKeeper.soundKeeper.PlaySound("Hangar_PalletScroll", transform, 1f);
		Player.syncPublesher.Synced();
	}

	public override void Update()
	{
		base.Update();
		if (carousel != null)
			carousel.localPosition = Vector3.SmoothDamp(carousel.localPosition, new Vector3(-selectShip * spacing, 0, 0), ref vel, 0.3f);
		if (shipName != null && player != null && player.angar.ships.Count > selectShip)
			shipName.text = player.angar.ships[selectShip].localizedName;
	}

	public override void PlaySound()
	{
	}
}
