/*
 * Plays a delayed entrance animation for a sprite using iTween, with timescale ignored so it still
 * runs while the game is paused. Show waits dely seconds and then calls Fading, or Blinking
 * directly when fade is off. Fading bounces the scale from fadeFrom down to fadeTo, can lerp the
 * colour, and chains into Blinking. Blinking pulses the scale between blinkFrom and blinkTo.
 */
using UnityEngine;

public class FadeInSprite : MonoBehaviour {
	
	public exSprite sprite;
	
	public bool fade = true;
	public float fadeFrom = 4f;
	public float fadeTo = 1f;
	public float fadeTime = 1f;
	
	public bool colorFade = true;
	public Color colorFrom = Color.white;
	public Color colorTo = Color.white;
	
	public bool blink = true;
	public float blinkFrom = 1f;
	public float blinkTo = 1.2f;
	public float blinkTime = 0.5f;
	
	public void Show(float dely) {
		// The 0-to-1 value tween only serves as a delay; Raptor discards its values and the
		// oncomplete callback starts the real animation.
		if (fade)
			iTween.ValueTo(this.gameObject,iTween.Hash("time",dely,"from",0f,"to",1f,"onupdate","Raptor","oncomplete","Fading",
													  "ignoretimescale",true));
		else
			iTween.ValueTo(this.gameObject,iTween.Hash("time",dely,"from",0f,"to",1f,"onupdate","Raptor","oncomplete","Blinking",
													  "ignoretimescale",true));
	}
	
	public void Fading() {		
		transform.localScale = Vector3.one*fadeFrom;
		
		iTween.ScaleTo(this.gameObject,iTween.Hash("name","fadeScale","scale",Vector3.one*fadeTo,"time",fadeTime,
												  "easetype",iTween.EaseType.easeOutBounce,"oncomplete","Blinking",
												  "ignoretimescale",true));
		
		if (colorFade)
			iTween.ValueTo(this.gameObject,iTween.Hash("name","fadeColor","from",0f,"to",1f,"onupdate","ColorFading",
													  "time",fadeTime,"easetype",iTween.EaseType.easeOutBounce,
													  "ignoretimescale",true));
		
		// The sound plays at the start of the bounce, not when it ends.
		SoundKeeper.soundKeeper.PlaySound("EndOfFlyMedalGUI",transform,1f);
	}
	
	public void ColorFading(float t) {		
		if (sprite!=null)
			sprite.color = Color.Lerp(colorFrom,colorTo,t);
	}
	
	public void Blinking() {
		if (blink) {
			transform.localScale = Vector3.one*blinkFrom;
			
			// The pingPong loop makes this pulse repeat with no end.
			iTween.ScaleTo(this.gameObject,iTween.Hash("name","blink","scale",Vector3.one*blinkTo,"time",blinkTime,
													  "easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.pingPong,
													  "ignoretimescale",true));
		}
	}
	
	/// <summary>
	/// Receives the per-frame values of the delay tween in Show and ignores them.
	/// </summary>
	private void Raptor(float f) {
		
	}
}
