/*
 * Implements a hangar menu button. On press it tints the sprite from idle to pressed over 0.2 s,
 * logs an analytics event and sends the camera controller to the settings, about or achievements
 * screen. On release it tints back.
 */
using UnityEngine;
using System.Collections;

public class GUIInput : IconInput {
	public AngarCameraControll controll;
	public AngarCameraControll.GUIScreen toScreen;
	
	public Color colorIdle;
	public Color colorPres;
	
	private void ChengeSpriteColor(float f) {
		sprite.color = Color.Lerp(colorIdle,colorPres,f);
	}
	
	protected override void DoIt() {
		iTween.ValueTo(gameObject,iTween.Hash("from",0f,"to",1f,"time",0.2f,"onupdate","ChengeSpriteColor","looptype",iTween.LoopType.none));
		
		if (controll!=null) {
			// Presses made while the camera is moving are ignored, though the tint still plays.
			if (controll.moving) {
				return;
			}
			
			switch (toScreen) {
			case AngarCameraControll.GUIScreen.Setting:
			{
				Flurry.DoEvent("SettingsButton",new Hashtable());
				controll.ToSettings();
				break;	
			}
			case AngarCameraControll.GUIScreen.About:
			{
				Flurry.DoEvent("AboutButton",new Hashtable());
				controll.ToAbout();
				break;	
			}
			case AngarCameraControll.GUIScreen.Achivment:
			{
				Flurry.DoEvent("AchievementsButton",new Hashtable());
				controll.ToAchiments();
				break;	
			}
			}
		}
	}
	
	protected override void StopIt() {
     	iTween.ValueTo(gameObject,iTween.Hash("from",1f,"to",0f,"time",0.2f,"onupdate","ChengeSpriteColor","looptype",iTween.LoopType.none));
	}
}
