/// <summary>
/// Flying droid that, given item data, sets the static loot multiplier from the item's looting
/// modifier and resets it to 1 before dying.
/// </summary>
public sealed class GDADroidLootModifier : GDADroidRandomFlying
{
	// Parameters

	private const float NormalLootWeight = 1f;

	// Methods

	public override void Ini()
    {
        base.Ini();
        if (droidItem != null)
        {
            LootSystem.lootMultyplier = droidItem.lootingModifier;
        }
    }

    public override void Die()
    {
        LootSystem.lootMultyplier = NormalLootWeight;
        base.Die();
    }
}
