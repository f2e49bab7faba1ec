/*
 * Fast-forwards the particle system, children included, by time seconds and then plays it.
 */
using UnityEngine;

public class ParticlesGenOnStart : MonoBehaviour {
	public float time;
	void Start () {
		if(particleSystem != null)
		{
			particleSystem.Simulate(time, true);
			particleSystem.Play( true);
		}
	}
	
}
