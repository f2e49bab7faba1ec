/// <summary>
/// Flying droid that copies the item's point modifier into the static player point factor on init
/// and puts it back to 1 before dying.
/// </summary>
public sealed class GDADroidPtModifier : GDADroidRandomFlying
{
	// Parameters

	private const float NormalPtFactor = 1f;

	// Methods

	public override void Ini()
    {
        base.Ini();
        if (droidItem != null)
        {
            Player.ptFactor = droidItem.pointModifier;
        }
    }

    public override void Die()
    {
        Player.ptFactor = NormalPtFactor;
        base.Die();
    }
}
