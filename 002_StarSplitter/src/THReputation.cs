/*
 * Declares a TriggerHandler subclass that adds no members of its own.
 */
using UnityEngine;
using static Player;

public class THReputation : TriggerHandler {

}
