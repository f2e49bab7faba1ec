/*
 * Writes the player's current HP into a label every frame. Heal tweens both text colours from
 * healColor back to normalColor over half a second.
 */
using UnityEngine;

/// <summary>
/// Shows the player's hit points; Heal flashes it.
/// </summary>
public class HpViuwer : MonoBehaviour
{
	public exSpriteFont text;
	public Color normalColor = Color.white;
	public Color healColor = Color.green;

	void Update()
	{
		if (text != null && Mapper.mapper != null && Mapper.mapper.player != null)
			text.text = "HP " + Mapper.mapper.player.curHP;
	}

	public void Heal()
	{
		if (text == null)
			return;
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.5f, "onupdate", "Flash"));
	}

	void Flash(float f)
	{
		text.topColor = text.botColor = Color.Lerp(normalColor, healColor, f);
	}
}
