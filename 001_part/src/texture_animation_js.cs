using System;
using UnityEngine;

[System.Serializable]
public class texture_animation_js : MonoBehaviour {
	public int uvAnimationTileX; // Number of steps along the horizontal axis.
	public int uvAnimationTileY; // Number of steps along the vertical axis.
	public float framesPerSecond; // How fast to change the image by default.

	public float Tiled  = 1f;
	public String par = "_MainTex";

	public texture_animation_js()
	{
		uvAnimationTileX = 1;
		uvAnimationTileY = 1;
		framesPerSecond = 12;
	}

	public void  Update ()
	{
		// Derived from global time, so every instance with the same rate shows the same frame. The
		// modulo wraps the index over all tiles.
		int index = (int)(Time.time * framesPerSecond);
		index = index % (uvAnimationTileX * uvAnimationTileY);
		Vector2 size = new Vector2(Tiled/uvAnimationTileX,Tiled/uvAnimationTileY);
		int u = index % uvAnimationTileX;
		// Calculate current line offset
		int v = index / uvAnimationTileX;
		// Splate the sprite on the quad
		Vector2 offset = new Vector2((u * size.x)/Tiled, 1.0f - size.y - (v * size.y)/Tiled);
		
		foreach (Material mat in this.GetComponent<Renderer>().materials)
		{
			mat.SetTextureOffset (par, offset);
			mat.SetTextureScale (par, size);
		}   
	}
}
