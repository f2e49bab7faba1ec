/*
 * Each frame, scales the particle emitter's emission with Zoomer.zoom and its particle lifetime
 * inversely.
 */
using UnityEngine;

public class StarDast : MonoBehaviour
{
    public float emiting = 0f;
    public float live = 0f;
    void Update()
    {
        particleEmitter.maxEmission = Zoomer.zoom * emiting;
        particleEmitter.minEmission = Zoomer.zoom * emiting;
        // The added 0.1 keeps the divisor non-zero at zoom 0.
        particleEmitter.maxEnergy = live / (Zoomer.zoom + 0.1f);
        particleEmitter.minEnergy = live / (Zoomer.zoom + 0.1f);
	}
}
