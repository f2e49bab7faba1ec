/*
 * Shows one popup from a prefab with a stretch-in scale animation, then later shrinks it and
 * destroys it. ShowPopup and HidePopup share the PopUpObj reference, which also keeps a second
 * popup from opening while one exists.
 */
using UnityEngine;

public class NotEnoughMoney : MonoBehaviour {
	public AngarCameraControll cameraControler;
	public GameObject PopUpPrefab;
	
	GameObject PopUpObj;
	void Start() {
		
	}
	
	public void ShowPopup() {
		if(PopUpPrefab == null)
			return;
		// After HidePopup's tween ends and Destroy runs, Unity's null comparison lets this check
		// pass again.
		if(PopUpObj != null)
			return;
		
		PopUpObj = Instantiate(PopUpPrefab) as GameObject;
		
		if(PopUpObj == null)
			return;
		
		PopUpObj.transform.localScale = new Vector3(4.0f, 0.0f, 1.0f);
		iTween.ScaleTo(PopUpObj, iTween.Hash(	"name", 		"Scale",
												"scale", 		new Vector3(1.0f, 1.0f, 1.0f),
												"time",			0.3f,
												"delay",		0.3f,
												"looptype",		iTween.LoopType.none,
												"easetype",		iTween.EaseType.easeOutBack));
	}
	
	public void HidePopup() {
		if(PopUpObj != null)
		{
			// Stops the delayed "Scale" tween so it cannot fight the shrink that follows.
			iTween.StopByName(PopUpObj, "Scale");
			iTween.ScaleTo(PopUpObj, iTween.Hash(	"name", 				"unScale",
													"scale", 				new Vector3(0.0f, 4.0f, 1.0f),
													"time",					0.3f,
													"looptype",				iTween.LoopType.none,
													"easetype",				iTween.EaseType.easeInBack,
													"oncompletetarget",		gameObject,
													"oncomplete",			"Destroy"));
		}
	}
	void Destroy()
	{
		DestroyImmediate(PopUpObj);
	}
}
