/*
 * Detail popup for one achievement. Show fills the icon, name, description and status, then scales
 * the popup in from a flat (4,0,1) with overshoot. Del scales it to (0,4,1) and destroys it when
 * the tween completes. Once Del has run, destroing makes any later Show do nothing.
 */
using UnityEngine;

public class AchivePopUp : MonoBehaviour {
	private	Player.Achive	item;
	private bool			destroing =	false;
	public	LocalizationContent	localizationContent;
	public	exSprite		icon;
	public	exSpriteFont	itemname;
	public	exSpriteFont	itemDescription;
	public	exSpriteFont	stat;
	private AchiveControler	controler;
	private string			progressText;
	private string			achievedText;
		
	void Awake() {
		ButtonsInfo buttonsInfo 	= null;
		if (localizationContent != null) buttonsInfo= localizationContent.GetButtonsInfo();
		// Without buttons info, the progress and achieved labels stay null.
		if (buttonsInfo==null) return;
		progressText = buttonsInfo.progressText;
		achievedText = buttonsInfo.achievedText;
	}
	public void Show (Player.Achive ach, AchiveControler store) {
		Show(ach, store, 0);
	}
	
	public void Show (Player.Achive ach, AchiveControler store, float delay) {
		if (destroing) return;
		item		= ach;
		controler	= store;
		
		if (item == null) {
			DestroyIt();
			return;
		}
		
		Drow();
		transform.localScale = new Vector3(4, 0, 1);
		iTween.ScaleTo(gameObject,iTween.Hash("name", "Scale", "scale", new Vector3(1,1,1), "time", 0.5f, "delay", delay, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutBack));
	}
	
	private void Drow() {
		if (item==null) return;
		
		if (item.atlas!=null) {
			icon.SetSprite(item.atlas, item.atlas.GetIndexByName(item.textureName), false);
			icon.ForceUpdateMesh(icon.meshFilter.mesh);
		}
		if (itemname != null) {
			itemname.text = item.localizedName;
		}
		// Uses the unlock description unless it is empty.
		itemDescription.text = item.unlockDescription!=string.Empty?item.unlockDescription:item.description;
		switch(item.State) {
			case Player.Item.AvalibleState.Locked : {
				// Depends on controler having been set by Show, and shows a progress of 0.456 as
				// "46%".
				float progress	= controler.player.triggers.GetProgressMax(item.unlockTrigger);
				stat.text = progressText+": "+(progress*100.0f).ToString("0")+"%";
				break;
			}
			case Player.Item.AvalibleState.OnSale :
			case Player.Item.AvalibleState.Purchased :
			case Player.Item.AvalibleState.Equiped :
				stat.text = achievedText;
				break;
		}
	}
	
	public void Del () {
		Del (0);
	}
	
	public void Del (float delay) {
		// Stops the scale-in tween so it does not fight the scale-out.
		iTween.StopByName(gameObject, "Scale");
		destroing = true;
		transform.localScale = new Vector3(1, 1, 1);
		iTween.ScaleTo(gameObject,iTween.Hash("name", "unScale", "scale", new Vector3(0, 4, 1), "time", 0.5f, "delay", delay, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeInBack, "oncomplete", "DestroyIt"));
	}
	
	/// <summary>
	/// iTween calls this by name through oncomplete, so the method name must stay the same.
	/// </summary>
	private void DestroyIt() {
		Destroy(gameObject);
	}
}
