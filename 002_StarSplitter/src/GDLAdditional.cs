using UnityEngine;

/// <summary>
/// Дополнительный лут
/// </summary>
public class GDLAdditional:GameDamagerLoot
{
    /// <summary>
    /// название лута
    /// </summary>
    public string lootName="Wolf's tail";
    /// <summary>
    /// количество лута
    /// </summary>
    public int lootCount=1;

}
