using UnityEngine;
using Player;

/// <summary>
/// Adds no behavior to TriggerHandler.
/// </summary>
public class THReputation : TriggerHandler {

}
