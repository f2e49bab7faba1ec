namespace StarSplitter
{
    /// <summary>
    /// Droid kinds; HpModifier is the shield droid (it takes the ship's damage).
    /// </summary>
    public enum DroidType
    {
        Attacker,
        AttackModifier,
        Healer,
        Reanimator,
        HpModifier,
        Speeder,
        Stealth,
        TimeScaler,
        LootModifier,
        PtModifier
    }
}
