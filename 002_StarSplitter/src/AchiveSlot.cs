/*
 * Runs one row of the achievement list. Rebuild copies the pack's current tier into the icon and
 * name, tints the medals and links the watch toggle to this row. Show and Del scale the row in and
 * out, and Del then destroys it. Touches from IconInput end either in a scroll handed to the
 * controller or, when no scroll began, in the tier's popup.
 */
using UnityEngine;

/// <summary>
/// One achievement pack in the list: shows its next tier to earn (or gold when all are earned); a
/// tap opens that tier's popup, a vertical drag scrolls the list.
/// </summary>
public class AchiveSlot : IconInput
{
	public enum MovementType { Non, Scroll }

	public exSprite icon;
	public exSpriteFont achiveName;
	public exSprite[] medals = new exSprite[3];
	public Color onLock = Color.gray;
	public Color onAchived = Color.white;
	public AchiveWatchInput watch;
	[HideInInspector] public Player.AchivePack Achive;
	[HideInInspector] public AchiveControler controler;
	[HideInInspector] public MovementType movement;

	/// <summary>
	/// Set by Del, so a row being removed neither grows back nor opens a popup.
	/// </summary>
	private bool destroing;

	/// <summary>The lowest tier not yet earned, or gold.</summary>
	public Player.Achive Tier
	{
		get
		{
			if (Achive.bronz.State == Player.Item.AvalibleState.Locked) return Achive.bronz;
			if (Achive.silver.State == Player.Item.AvalibleState.Locked) return Achive.silver;
			return Achive.gold;
		}
	}

	public override void PlaySound()
	{
	}

	public void Rebuild()
	{
		if (Achive == null) return;
		Player.Achive tier = Tier;
		if (tier.atlas != null && icon != null) icon.SetSprite(tier.atlas, tier.atlas.GetIndexByName(tier.textureName));
		if (achiveName != null) achiveName.text = tier.localizedName;
		Player.Achive[] tiers = { Achive.bronz, Achive.silver, Achive.gold };
		// Medals are tinted in bronze, silver, gold order, and medal sprites past the third are
		// ignored.
		for (int i = 0; i < medals.Length && i < 3; i++)
			if (medals[i] != null) medals[i].color = tiers[i].State == Player.Item.AvalibleState.Locked ? onLock : onAchived;
		if (watch != null) watch.slot = this;
	}

	public void Show(float delay)
	{
		if (destroing) return;
		transform.localScale = new Vector3(1, 0, 1);
		iTween.ScaleTo(gameObject, iTween.Hash("name", "Scale", "scale", Vector3.one, "time", 0.3f, "delay", delay, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.spring));
	}

	public void Del(float delay)
	{
		destroing = true;
		// Stopping the named Show tween keeps it from fighting the shrink.
		iTween.StopByName(gameObject, "Scale");
		iTween.ScaleTo(gameObject, iTween.Hash("name", "unScale", "scale", new Vector3(1, 0, 1), "time", 0.2f, "delay", delay, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.linear, "oncomplete", "DestroyIt"));
	}

	void DestroyIt()
	{
		Destroy(gameObject);
	}

	protected override void HoldIt()
	{
		if (movement != MovementType.Non) return;
		// A scroll starts once the drag is longer than 5 and mostly vertical: a delta of (3, 8)
		// qualifies, since its length is about 8.5 and 8 / 2 = 4 > 3.
		if (input.DeltPosition.magnitude > 5 && Mathf.Abs(input.DeltPosition.y / 2) > Mathf.Abs(input.DeltPosition.x))
		{
			movement = MovementType.Scroll;
			controler.ScrollStart();
		}
	}

	protected override void StopIt()
	{
		if (movement == MovementType.Scroll) controler.ScrollStop();
		else if (Achive != null && !destroing) controler.ShowPopup(Tier);
		movement = MovementType.Non;
	}

	public override void Update()
	{
		base.Update();
		// The vertical delta is taken as a share of the screen height times 400 and negated: a
		// delta of half the screen height scrolls by -200.
		if (movement == MovementType.Scroll) controler.ScrollBy(-(input.DeltPosition.y / Screen.height) * 400);
	}
}
