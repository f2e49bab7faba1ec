/*
 * Opens a popup prefab with a stretch-in animation that runs even at time scale zero. On hide it
 * sets the static RestoreMode flag, asks InAppBilling to restore purchases, then shrinks the popup
 * and destroys it.
 */
using UnityEngine;

public class OfOverrideDialogue : MonoBehaviour {
	public static bool RestoreMode {get;set;}
	
	public AngarCameraControll cameraControler;
	public HelpShower helpShower;
	public GameObject PopUpPrefab;
	
	GameObject PopUpObj;
	
	public void ShowOfPopup() {
		if(PopUpPrefab == null)
			return;
		
		// Each call creates a new instance, and PopUpObj keeps only the latest one.
		PopUpObj = Instantiate(PopUpPrefab) as GameObject;
		
		if(PopUpObj == null)
			return;
		
		if(cameraControler != null)
			cameraControler.OfOverrideDialogue();
			
		PopUpObj.transform.localScale = new Vector3(4.0f, 0.0f, 1.0f);
		iTween.ScaleTo(PopUpObj, iTween.Hash(	"scale", 		new Vector3(1.0f, 1.0f, 1.0f),
												"time",			0.3f,
												"looptype",		iTween.LoopType.none,
												"easetype",		iTween.EaseType.easeOutBack,
												"ignoretimescale", true));
		if(cameraControler != null)
			cameraControler.OfOverrideDialogue();
		
	}
	
	
	public void HideOfPopup() {
		// The restore request is made even when no popup is open.
		RestoreMode = true;
		InAppBilling.RestoreTransactions();
		if(PopUpObj != null)
		{
			iTween.ScaleTo(PopUpObj, iTween.Hash(	"scale", 				new Vector3(0.0f, 4.0f, 1.0f),
													"time",					0.3f,
													"looptype",				iTween.LoopType.none,
													"easetype",				iTween.EaseType.easeInBack,
													"oncompletetarget",		gameObject,
													"oncomplete",			"Destroy",
													"ignoretimescale",		true));
		}
	}
	/// <summary>
	/// Called by name through the oncomplete message that the hide tween sends to this object.
	/// </summary>
	void Destroy()
	{
		Destroy(PopUpObj);
	}
	
	void Update () {
	}
}
