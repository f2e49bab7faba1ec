/*
 * Holds a cheats flag and a player reference set in the inspector; it runs no logic of its own.
 */
using UnityEngine;

public class Cheater : MonoBehaviour
{

	public bool cheats = false;
	public Player player;

	void Start()
	{

	}

}
