/*
 * Runs a Unity hangar menu in which the screen field records which GUI group is active. The public
 * To* and Hide* methods run each change of screen. Each one first reacts to the screen it is
 * leaving, then sets the button texts, the platforms collider and the moving flag, and starts
 * iTween moves and rotations of this object, camm, telega and the doors. Tween completion
 * callbacks clear moving again. While moving is false, Update tilts this object and the shipNames
 * objects from smoothed device input around per-screen idle angles. Update also plays a per-screen
 * ambient sound and maps Escape to the backward step for the current screen. Transition methods
 * read screen before they overwrite it, so the order of those two steps matters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AngarCameraControll : MonoBehaviour
{


	/// <summary>
	/// Optional source of the localized button texts; Awake only reads it when it is assigned.
	/// </summary>
	public LocalizationContent localizationContent;

	/// <summary>
	/// Raised at the very end of OfOverrideDialogue, after the hangar GUI is hidden and the screen
	/// is set.
	/// </summary>
	public event Action OfDialog;


	public GameObject exitPopup;

	/// <summary>
	/// Replaced in Start by a new accelerometer input, so a value set in the inspector does not
	/// survive; the Output property returns zero while it is null.
	/// </summary>
	public ShipInput.CastomInput input;
	/// <summary>
	/// Input scale; Output divides it by 100 or 1000 depending on ShipInput.AccelType.
	/// </summary>
	public float sensiative;

	public float changeScreenTime = 1.5f;
	public GUIScreen screen;


	/// <summary>
	/// Smooth time passed to SmoothDamp in Output; larger values make the tilt follow the input
	/// more slowly.
	/// </summary>
	public float smooth;

	public GameObject camm;
	public GameObject telega;

	public GameObject platforms;
	public GameObject doreUp;
	public GameObject doreDown;

	public GameObject universeDore01;
	public GameObject universeDore02;
	public List<GameObject> universeShips; 
	/// <summary>
	/// The ship instance spawned for the universe screen; it is destroyed before each new spawn and
	/// after the hide tween.
	/// </summary>
	public GameObject universeShipCur; 

	/// <summary>
	/// Label that shows waitText while a transition runs and mainControlText once StopMoving or
	/// StopMovingNotMoving runs.
	/// </summary>
	public exSpriteFont back;
	/// <summary>
	/// SmoothDamp velocity state; it persists between reads of Output.
	/// </summary>
	private Vector3 tiltVelocity;
	private Vector2 smoothedTilt;



	/// <summary>
	/// Base rotation that tilt is added to; each transition sets it to the rotation its tween ends
	/// on, for example (0, -45, 0) for settings, so tilt starts from the resting pose.
	/// </summary>
	private Vector3 idleAngles;
	/// <summary>
	/// True while a transition tween runs; Update skips both the tilt and Escape handling until a
	/// callback sets it false.
	/// </summary>
	public bool moving;


	/// <summary>
	/// Hangar icons; ToItemPopUp, ToNotEnoughMoneyForShip and their hide methods index entries 2
	/// and 3, so the array needs at least four entries.
	/// </summary>
	public IconShower[] guiAngar;
	public IconShower[] guiSettings;
	public IconShower[] guiAchivment;
	public IconShower[] guiAbout;
	public IconShower[] guiUniverse;
	public IconShower restoreButton;
	public ChangeControlSettings controlSettings;

	public OfOverrideDialogue ofDialogue;

	public NotEnoughMoney notEnoughMoney;
	public UniverseGuiShower universeGuiShower;

	public MessagePopup messagePopupPrefab;

	/// <summary>
	/// Smoothed tilt offset taken from the device input. It is zero while paused or when no input
	/// exists. Reading this property advances the SmoothDamp state, so each read changes smoothedTilt and tiltVelocity.
	/// </summary>
	public Vector2 Output
	{
		get
		{

			// Reading Output returns zero while paused without touching the smoothing state.
			if (input ==null || GameGlodal.Pause) return Vector2.zero;

			switch (ShipInput.AccelType)
			{
				case ShipInput.AccelerometrType.Inet:
					// Example: DeltPosition (10, 0) with sensiative 50 gives a target of (5, 0)
					// here and (0.5, 0) on the Absolute branch. The Vector2 values convert to
					// Vector3 for SmoothDamp and back.
					smoothedTilt = Vector3.SmoothDamp(smoothedTilt, (input.DeltPosition* sensiative / 100), ref tiltVelocity, smooth);
					break;

				case ShipInput.AccelerometrType.Absolute:
					smoothedTilt = Vector3.SmoothDamp(smoothedTilt, (input.DeltPosition * sensiative / 1000), ref tiltVelocity, smooth);
					break;

				default:
					// Any accelerometer type other than these two makes every read throw, which
					// also stops Update.
					throw new ArgumentOutOfRangeException();
			}

			return smoothedTilt;
		}
	}


	/// <summary>
	/// Latest clamped tilt; it is rebuilt every Update from Output and smoother.
	/// </summary>
	private Vector3 tiltAngles = Vector3.zero;

	/// <summary>
	/// Tilt multiplier between 0 and 1; StopMoving resets it to 0 and ramps it back to 1 so tilt
	/// fades in after a transition.
	/// </summary>
	private float smoother = 1;
	/// <summary>
	/// Text shown on back once a transition finishes; each transition sets it to go, back or no
	/// text before it starts.
	/// </summary>
	[HideInInspector]public string mainControlText;

	public InventoryInput inventory;
	public StoreInput store;
	public AchiveControler achives;

	private string goText;
	private string waitText;
    private string noText;
	private string backText;


	public StoreControler storeController;
	public UniverseInput universeInput;

	/// <summary>
	/// Set by ToItemPopUp and cleared by HideItemPopUp, so extra hide calls from Escape or another
	/// transition do nothing.
	/// </summary>
	private bool isItemPopup;
	/// <summary>
	/// Extra objects that get the same local rotation as this object while it is idle; null entries
	/// are skipped.
	/// </summary>
	public GameObject[] shipNames;

	private void Awake()
	{
		// Cached transform, used as the position argument for every sound call.
		me = transform;
		var buttonsInfo = (localizationContent !=null)? localizationContent.GetButtonsInfo():null;
        if (buttonsInfo == null)
        {
            // Without button info all four texts stay null, and so does mainControlText.
            return;
        }

		goText = buttonsInfo.goButtonText;
		waitText = buttonsInfo.waitButtonText;
		noText = buttonsInfo.noButtonText;
		backText = buttonsInfo.backButtonText;

		mainControlText = goText;
	}



	private void Start ()
	{
        input = new ShipInput.AccelerometrCastomInput();
        

		// storeController is dereferenced here before the null check on the next lines.
		universeGuiShower.player = storeController.player;
		universeGuiShower.cameraControll = this;
		
		// Allows the store's player to be saved again.
		if(storeController !=null && storeController.player !=null)
		storeController.player.dontSave = false;

		Player.syncPublesher.Synced();
	}

	private Transform me;

	ExitPopup exitPopupScript;
	private float exitPopupTimer = 0;
	private readonly float popupDelay = 0.6f;

	private void Update ()
	{
		// Counts time since the exit popup last opened or closed; Escape only toggles it after
		// popupDelay (0.6 s), so one key press can't open and close it in the same burst.
		exitPopupTimer += Time.deltaTime;



		// With no sound keeper the whole frame stops here, including tilt and Escape handling.
		if (SoundKeeper.soundKeeper == null) return;

		switch (screen)
		{
			case GUIScreen.Angar:
				SoundKeeper.soundKeeper.PlaySoundAmbient("Hangar_Talks", me, 0.1f);
				break;

			case GUIScreen.Setting:
				SoundKeeper.soundKeeper.PlaySoundAmbient("Hangar_Talks", me, 0.1f);
				break;

			case GUIScreen.Achivment:
				SoundKeeper.soundKeeper.PlaySoundAmbient("Hangar_Bubbles", me, 0.1f);
				break;

			case GUIScreen.Universe:
				SoundKeeper.soundKeeper.PlaySoundAmbient("Hangar_Flight_Ambient", me, 0.1f);
				break;

		}



        // Tilt is limited to 15 degrees per axis in the hangar and to 5 in the universe view.
        float clampVal = (this.screen != GUIScreen.Universe) ? 15F : 5F;
		Vector2 output = Output;
		// Input y drives pitch and input x drives yaw. Example: output (20, -3) outside the
		// universe gives (3, 15, 0), and with smoother 0.5 it becomes (1.5, 7.5, 0).
		tiltAngles = new Vector3(Mathf.Clamp(-output.y, -clampVal, clampVal), Mathf.Clamp(output.x, -clampVal, clampVal), 0) * smoother;

		if (!moving)
		{
			this.transform.localEulerAngles = tiltAngles + idleAngles;
		    foreach (var shipName in shipNames)
		    {
                if (shipName == null) continue;
                shipName.transform.localEulerAngles = tiltAngles + idleAngles;
		    }
			
		}
        if (Input.GetKeyDown(KeyCode.Escape) && !moving)
		{
			switch (screen)
			{
                case GUIScreen.Angar:
                    if (inventory != null)
                    {
                        // In the hangar, Escape first closes the inventory if it is open; only
                        // when the inventory is hidden does it open the exit popup.
                        switch (inventory.iconState)
                        {
                            case InventoryInput.State.Invis:
                                if (exitPopupTimer > popupDelay)
                                {
                                    ShowExitPopup();
                                }
                          
                                break;
                            case InventoryInput.State.Vis:
                                inventory.SwitchStateRemout();
                                break;
                        }
                    }



				    break;

				case GUIScreen.Setting:

					ToAngar();
					break;

				case GUIScreen.Achivment:

					ToAngar();
					break;

				case GUIScreen.SelectWorld:

					ToAngar();
					break;

				case GUIScreen.About:

					ToSettings();
					break;

				case GUIScreen.ItemPopup:

					HideItemPopUp();
					break;

				case GUIScreen.AchivePopup:

					HideAchivePopUp();
					break;

				case GUIScreen.NotEnoughMoneyForShip:
					HideNotEnoughMoneyForShip();
					// Assumes inventory is assigned; it toggles the inventory after the popup has
					// restored the hangar icons.
					inventory.SwitchStateRemout();
					
					break;

				case GUIScreen.Universe:

					ToAngar();
					break;
				

				// Exit covers both the exit popup and the message popup, and HideExitPopup closes
				// either one.
				case GUIScreen.Exit:

					if (exitPopupTimer > popupDelay)
					{
						HideExitPopup();
					}
					break;
			}
		}
	}

	public void ToAngar()
	{
        // Leaves the current screen with a sound and GUI cleanup, then runs the tween back to the
        // hangar origin. Screens with no case here, such as AchivePopup, reach default and throw.
        SoundKeeper.soundKeeper.StopPlayingAmbient();
		idleAngles = Vector3.zero;
		switch (screen)
		{
			case GUIScreen.Angar:
				break;

			case GUIScreen.Setting:

				SoundKeeper.soundKeeper.PlaySound("Hangar_Rails", me, 1f);
				HideSettingsGui();
				break;

			case GUIScreen.Achivment:

				SoundKeeper.soundKeeper.PlaySound("Hangar_Rails", me, 1f);
				HideAchiveGui();
				break;

			case GUIScreen.SelectWorld:
				break;

			case GUIScreen.About:
				break;

			case GUIScreen.ItemPopup:
				break;

			case GUIScreen.OpenFeintOverrideDialogue:
				break;

			case GUIScreen.NotEnoughMoneyForShip:

				HideNotEnoughMoneyForShip();
				break;

			case GUIScreen.Universe:

				SoundKeeper.soundKeeper.PlayMusic("Hangar_theme", 0.3f, 1);
				HideUniverseGui();
				break;

			case GUIScreen.Exit:

				HideExitPopup();
				break;

			default:
				throw new ArgumentOutOfRangeException();
		}

		if (platforms != null)
			platforms.collider.enabled = true;

		if (back != null)
			back.text = waitText;

		// moving stays true until the Move tween in ShowAngarGui calls StopMoving.
		mainControlText = goText;
		moving = true;

		
		// This check and ShowAngarGui still see the old screen, which picks the delay and the path
		// for leaving the universe; screen is set to Angar only afterwards.
		if (screen != GUIScreen.OpenFeintOverrideDialogue)
		{
			ShowAngarGui();
		}
		screen = GUIScreen.Angar;
    }
	 

	/// <summary>
	/// Resets the debounce timer, closes whichever popup is open and snaps back to the hangar
	/// without the leaving logic of ToAngar.
	/// </summary>
	private void HideExitPopup()
	{
		exitPopupTimer = 0;
		if (exitPopupScript !=null)
		{
			exitPopupScript.Hide();
		}
		if (messagePopupObject != null)
			Destroy(messagePopupObject.gameObject);
		FastToAngar();
	}

	/// <summary>
	/// Unlike ToAngar, this clears moving at once, so tilt and Escape work during the tween.
	/// Passing -2 shows the icons with argument 2 and the inventory with 0.5.
	/// </summary>
	private void FastToAngar()
	{
		idleAngles = Vector3.zero;
		if (platforms != null)
			platforms.collider.enabled = true;

		moving = false;
		ShowAngarGui(-2);
		screen = GUIScreen.Angar;
	}

	private void ShowExitPopup()
	{
		// Without a prefab, Escape in the hangar does nothing visible.
		if (exitPopup == null) return;
		exitPopupTimer = 0;
		HideAngarGui();
		
		GameObject popupObject = (GameObject)Instantiate(exitPopup, Vector3.zero, Quaternion.identity);

		if (popupObject != null)
		{
			if (platforms != null)
				platforms.collider.enabled = false;
			// The script is kept so OnDestroy can unsubscribe; both buttons lead back to the
			// hangar through CancelExit.
			exitPopupScript = popupObject.GetComponent<ExitPopup>();

			if (exitPopupScript !=null)
			{
				exitPopupScript.Show();
				exitPopupScript.NoButton += CancelExit;
				exitPopupScript.YesButton += CancelExit;
			}

			screen = GUIScreen.Exit;
		}
	}

	private void OnDestroy()
	{
		if (exitPopupScript != null)
		{
			exitPopupScript.NoButton -= CancelExit;
			exitPopupScript.YesButton -= CancelExit;
		}
	}

	void CancelExit()
	{
		FastToAngar();
	}




	MessagePopup messagePopupObject;
	public void ShowMessagePopup(string message)
	{
		// The popup is ignored on other screens, such as during settings or universe transitions.
		if (screen != GUIScreen.Angar && screen != GUIScreen.NotEnoughMoneyForShip && screen != GUIScreen.ItemPopup ) return;

		HideAngarGui();

		if (platforms != null)
			platforms.collider.enabled = false;

		if (messagePopupPrefab != null)
		{
			// The instance is kept so HideExitPopup can destroy it when Escape closes it.
			messagePopupObject = (MessagePopup) Instantiate(messagePopupPrefab, Vector3.zero, Quaternion.identity);

			if (messagePopupObject != null)
			{
				messagePopupObject.OnContinueClick += OnContinueClick;

				if (message != null)
				{
                    messagePopupObject.SetText(message);
				}
				messagePopupObject.Show();
			}

			// Marks the message popup as Exit so Escape closes it through HideExitPopup. If the
			// prefab is missing, the hangar GUI is still hidden and the collider disabled, but
			// screen is unchanged.
			screen = GUIScreen.Exit;
		}
	}

	private void OnContinueClick()
	{
		FastToAngar();
		if (messagePopupObject != null)
		{
			messagePopupObject.OnContinueClick -= OnContinueClick;
		}

		// The buy button is found by name each time; the popup screens hide it and this restores
		// it.
		GameObject buyShipButton = GameObject.Find("BuyShipButton");
		if (buyShipButton != null)
		{
			buyShipButton.collider.enabled = true;
			buyShipButton.transform.renderer.enabled = true;
			buyShipButton.GetComponentInChildren<exSpriteFont>().enabled = true;
		}
	}

	void ShowAngarGui()
	{
		 // Leaving the universe shifts the icon and inventory timing by 1; other screens use 0.
		 ShowAngarGui(screen == GUIScreen.Universe? 1 : 0);
	}

	void ShowAngarGui(float delay)
	{
		// Icons get the negated delay. Example: delay 1 gives Show(-1) and an inventory delay of
		// 3.5; delay -2 gives Show(2) and 0.5.
		foreach (var icon in guiAngar)
		{
			icon.Show(-delay);
		}
		



		if (inventory != null && inventory.iconState == InventoryInput.State.Vis)
		{
			inventory.ShowInventory(2.5f + delay);
		}

		if (store != null && store.iconState == StoreInput.State.Vis)
		{
			store.ShowStore(2.5f + delay);
		}

		// The named tweens reuse the names used by the other screens, camm gets a 17 degree pitch,
		// and this object returns to zero rotation.
		iTween.RotateTo(camm, iTween.Hash("name", "RotateCam", "islocal", true, "rotation", new Vector3(17, 0, 0), "time", changeScreenTime, "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.none));
		iTween.RotateTo(gameObject, iTween.Hash("name", "Rotate", "islocal", true, "rotation", new Vector3(0, 0, 0), "time", changeScreenTime, "easetype", iTween.EaseType.easeInOutBack, "looptype", iTween.LoopType.none));
		if (screen == GUIScreen.Universe)
		{
			// Runs the universe path in reverse: from (0, 100, -7) over (0, 100, 0) down to the
			// origin. StopMoving runs on completion.
			iTween.MoveTo(gameObject, iTween.Hash("name", "Move",   "islocal", true, "delay", delay, "path", new Vector3[] { new Vector3(0, 100, -7), new Vector3(0, 100, 0), new Vector3(0, 0, 0) }, "time", changeScreenTime, "oncomplete", "StopMoving", "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.none));
		}
		else
		{
			iTween.MoveTo(gameObject, iTween.Hash("name", "Move",   "islocal", true, "position", new Vector3(0, 0, 0), "time", changeScreenTime, "oncomplete", "StopMoving", "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.none));
		}
		
		// telega goes to its hangar position, which differs from the (0, 1.5, -9) used by the
		// other screens.
		iTween.MoveTo(telega, iTween.Hash("name", "MoveTelega", "islocal", true, "position", new Vector3(0, 1.7f, -12), "time", changeScreenTime, "easetype", iTween.EaseType.easeInOutBack, "looptype", iTween.LoopType.none));
	}

	void HideAngarGui()
	{
		if (inventory != null && inventory.iconState == InventoryInput.State.Vis)
		{
			inventory.HideInventory();
		}

		if (store != null && store.iconState == StoreInput.State.Vis)
		{
			store.HideStore();
		}


		foreach (var icon in guiAngar)
		{
			icon.Hide();
		}
	}

	/// <summary>
	/// ToAngar runs first and starts the hangar tween. The screen is then overridden, the hangar
	/// GUI is hidden again, and moving is cleared at once, so the dialog stays up without tilt
	/// lock.
	/// </summary>
	public void OfOverrideDialogue()
	{
		ToAngar();
		
		screen = GUIScreen.OpenFeintOverrideDialogue;
		store.controler.HidePopup();
		mainControlText = noText;
		moving = true;

		if (platforms != null)
			platforms.collider.enabled = false;
		
		HideAngarGui();
		// Puts noText on the back label.
		StopMovingNotMoving();

        if (OfDialog != null)
		    OfDialog();
	}

	public void HideOfPopUp()
	{
		mainControlText = goText;
		
		if (platforms != null)
			platforms.collider.enabled = true;

		screen = GUIScreen.Angar;
		// Restores the hangar at once with ShowAngarGui(-2) rather than a full ToAngar transition.
		ofDialogue.HideOfPopup();

		ShowAngarGui(-2);
		StopMovingNotMoving();
	}

	public void ToItemPopUp()
	{
		mainControlText = backText;

		if (platforms != null)
			platforms.collider.enabled = false;
		
		screen = GUIScreen.ItemPopup;
		SoundKeeper.soundKeeper.PlaySound("Hangar_PushButton", this.transform, 1f);
		
		GameObject buyShipButton = GameObject.Find ("BuyShipButton");
		if (buyShipButton != null) {
			buyShipButton.collider.enabled = false;
			buyShipButton.transform.renderer.enabled = false;
			buyShipButton.GetComponentInChildren<exSpriteFont> ().enabled = false;
		}

		// Only panels that are currently visible are hidden, so HideItemPopUp can bring back
		// exactly those by checking the same iconState.
		if (inventory != null && inventory.iconState == InventoryInput.State.Vis)
		{
			inventory.HideInventory();
		}

		if (store != null && store.iconState == StoreInput.State.Vis)
		{
			store.HideStore();
		}


	    guiAngar[2].Hide();
        guiAngar[3].Hide();

		StopMovingNotMoving();
		isItemPopup = true;
	}

	public void HideItemPopUp()
	{
        if (!isItemPopup)
        {
            return;
        }
        isItemPopup = false;
		mainControlText = goText;
		if (platforms != null)
			platforms.collider.enabled = true;

		screen = GUIScreen.Angar;
		store.controler.HidePopup();
		
		GameObject buyShipButton = GameObject.Find ("BuyShipButton");
		if (buyShipButton != null) {
			buyShipButton.collider.enabled = true;
			buyShipButton.transform.renderer.enabled = true;
			buyShipButton.GetComponentInChildren<exSpriteFont> ().enabled = true;
		}

		if (inventory != null && inventory.iconState == InventoryInput.State.Vis)
		{
			inventory.ShowInventory(0);
		}

		if (store != null && store.iconState == StoreInput.State.Vis)
		{
			store.ShowStore(0);
		}

        // Brings back only the two icons hidden by ToItemPopUp, each with argument 2.5.
        guiAngar[2].Show(2.5f);
        guiAngar[3].Show(2.5f);


        StopMovingNotMoving();
	}


    public void ToNotEnoughMoneyForShip()
    {
        mainControlText = backText;
        notEnoughMoney.ShowPopup();

        if (platforms != null)
            platforms.collider.enabled = false;

        screen = GUIScreen.NotEnoughMoneyForShip;
        SoundKeeper.soundKeeper.PlaySound("Hangar_Error", this.transform, 1f);
        
        GameObject buyShipButton = GameObject.Find("BuyShipButton");
        if (buyShipButton != null)
        {
            buyShipButton.collider.enabled = false;
            buyShipButton.transform.renderer.enabled = false;
            buyShipButton.GetComponentInChildren<exSpriteFont>().enabled = false;
        }

        if (inventory != null && inventory.iconState == InventoryInput.State.Vis)
        {
            inventory.HideInventory();
        }

        if (store != null && store.iconState == StoreInput.State.Vis)
        {
            store.HideStore();
        }


        guiAngar[2].Hide();
        guiAngar[3].Hide();

        StopMovingNotMoving();
    }

    /// <summary>
    /// With needHideStore false, only the popup and buy button are restored. Inventory, store and
    /// icons 2 and 3 stay hidden, and moving and the back label are left unchanged.
    /// </summary>
    public void HideNotEnoughMoneyForShip(bool needHideStore = true)
	{
		mainControlText = goText;

		if (platforms != null)
			platforms.collider.enabled = true;

		screen = GUIScreen.Angar;
		notEnoughMoney.HidePopup();

		GameObject buyShipButton = GameObject.Find("BuyShipButton");
		if (buyShipButton != null)
		{
			buyShipButton.collider.enabled = true;
			buyShipButton.transform.renderer.enabled = true;
			buyShipButton.GetComponentInChildren<exSpriteFont>().enabled = true;
		}

        if (!needHideStore)
        {
            return;
        }
		if (inventory != null && inventory.iconState == InventoryInput.State.Vis)
		{
			inventory.ShowInventory(0);
		}

		if (store != null && store.iconState == StoreInput.State.Vis)
		{
			store.ShowStore(0);
		}

		guiAngar[2].Show(2.5f);
		guiAngar[3].Show(2.5f);

        StopMovingNotMoving();
	}

    /// <summary>
    /// Stays inside the achievement screen: it hides the list and icons but keeps the camera where
    /// it is.
    /// </summary>
    public void ToAchivePopUp()
	{
		mainControlText = backText;

		if (platforms != null)
			platforms.collider.enabled = false;

		screen = GUIScreen.AchivePopup;
		SoundKeeper.soundKeeper.PlaySound("Hangar_PushButton", this.transform, 1f);

		foreach (var icon in guiAchivment)
		{
			icon.Hide();
		}

		if (achives != null)
		{
			achives.Hide();
		}

		StopMovingNotMoving();
	}

	public void HideAchivePopUp()
	{

		// The screen returns to Achivment, so the back label keeps backText.
		mainControlText = backText;
		
		if (platforms != null)
			platforms.collider.enabled = true;

		screen = GUIScreen.Achivment;


		foreach (var icon in guiAchivment)
		{
			// The icons get argument 2 while achives.Show gets 0.
			icon.Show(2);
		}

		if (achives != null)
		{
			achives.Show(0);
		}

		StopMovingNotMoving();
	}


	public void ToSettings()
	{
		SoundKeeper.soundKeeper.PlaySound("Hangar_Rails", me, 1f);
        SoundKeeper.soundKeeper.StopPlayingAmbient();
		// Matches the (0, -45, 0) rotation ShowSettingsGui tweens to, so tilt after arrival is
		// applied around the settings pose.
		idleAngles = new Vector3(0, -45, 0);
		// Undoes the screen being left. The Universe and AchivePopup screens have no case and
		// throw, and the same applies in ToUniverse and ToAchiments.
		switch (screen)
		{
			case GUIScreen.Angar:
				HideAngarGui();
				break;

			case GUIScreen.Setting:
				break;

			case GUIScreen.Achivment:

				break;

			case GUIScreen.SelectWorld:

				break;

			case GUIScreen.About:
				HideAboutGui();
				break;

			case GUIScreen.ItemPopup:

				// HideItemPopUp shows the hangar icons again, so HideAngarGui follows to hide
				// everything before the settings view.
				HideItemPopUp();
				HideAngarGui();
				break;

			case GUIScreen.OpenFeintOverrideDialogue:
				HideOfPopUp();
				break;

			case GUIScreen.NotEnoughMoneyForShip:

				HideNotEnoughMoneyForShip();
				break;

			case GUIScreen.Exit:

				HideExitPopup();
				break;

			default:
				throw new ArgumentOutOfRangeException();
		}

		if (platforms != null)
			platforms.collider.enabled = false;

		if (back != null)
			back.text = waitText;

		mainControlText = backText;
		moving = true;
		screen = GUIScreen.Setting;

		// moving is cleared by the Rotate tween's StopMoving callback in ShowSettingsGui.
		ShowSettingsGui();
	}

	public GameObject aboutList;
	public void ToAbout()
	{
		screen = GUIScreen.About;
		// Resets the list to local y -80, then scrolls it linearly to y 300 over 80 seconds.
		// moving is not changed here.
		aboutList.transform.localPosition = new Vector3(0, -80, 0);
		iTween.MoveTo(aboutList, iTween.Hash("y" , 300, "time", 80, "islocal" , true, "delay",0f, "looptype",  iTween.LoopType.none, "easetype",  iTween.EaseType.linear));

		HideSettingsGui();
		
		foreach (var icon in guiAbout)
		{
			icon.Show();
		}
	}

	public void ToUniverse()
	{
		SoundKeeper.soundKeeper.PlaySound("Hangar_LiftUp", me, 1f);
        SoundKeeper.soundKeeper.StopPlayingAmbient();
		// The switch below has no Universe case, so calling this while already in the universe
		// throws.
		SoundKeeper.soundKeeper.PlayMusic("Space_theme", 0.4f, 1);

		// The universe view rests at zero rotation, the same as the target of its Rotate tween.
		idleAngles = new Vector3(0, 0, 0);
		switch (screen)
		{
			case GUIScreen.Angar:
				HideAngarGui();
				break;

			case GUIScreen.Setting:

				break;

			case GUIScreen.Achivment:

				break;

			case GUIScreen.SelectWorld:

				break;

			case GUIScreen.About:
				HideAboutGui();
				break;

			case GUIScreen.ItemPopup:

				HideItemPopUp();
				HideAngarGui();
				break;

			case GUIScreen.OpenFeintOverrideDialogue:
				HideOfPopUp();
				break;

			case GUIScreen.NotEnoughMoneyForShip:

				HideNotEnoughMoneyForShip();
				break;

			case GUIScreen.Exit:

				HideExitPopup();
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}

		if (platforms != null)
			platforms.collider.enabled = false;

		if (back != null)
			back.text = waitText;

		mainControlText = backText;
		moving = true;
		screen = GUIScreen.Universe;

		ShowUniverseGui();

	}

	private void HideAboutGui()
	{
		foreach (var icon in guiAbout)
		{
			icon.Hide();
		}
	}

	private void ShowSettingsGui()
	{
		foreach (var icon in guiSettings)
		{
			icon.Show();
		}


		if (controlSettings != null)
		{
			controlSettings.Refresh();
		}

		iTween.RotateTo(camm, iTween.Hash("name", "RotateCam", "islocal", true, "rotation", new Vector3(0, 0, 0), "time", changeScreenTime, "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.none));
		iTween.RotateTo(gameObject, iTween.Hash("name", "Rotate", "islocal", true, "rotation", new Vector3(0, -45, 0), "time", changeScreenTime, "oncomplete", "StopMoving", "easetype", iTween.EaseType.easeInOutBack, "looptype", iTween.LoopType.none));
		iTween.MoveTo(gameObject, iTween.Hash("name", "Move",  "islocal", true,  "position", new Vector3( - 20, 0, 20), "time", changeScreenTime, "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.none));
		iTween.MoveTo(telega, iTween.Hash("name", "MoveTelega", "islocal", true, "position", new Vector3(0, 1.5f, -9), "time", changeScreenTime, "easetype", iTween.EaseType.easeInOutBack, "looptype", iTween.LoopType.none));
	}

	private void HideSettingsGui()
	{
		foreach (var icon in guiSettings)
		{
			icon.Hide();
		}
	}

	private void ShowUniverseGui()
	{
		foreach (var icon in guiUniverse)
		{
			icon.Show(0);
		}

		// Called both when entering and when leaving the universe.
		universeInput.RebuildProps();

		// With the default changeScreenTime of 1.5, the doors start closing at 1.125 s and take
		// 0.75 s.
		iTween.MoveTo(universeDore01, iTween.Hash("name", "MoveDore", "islocal", true, "position", new Vector3(0, 0, 0), "delay", changeScreenTime * 0.75f, "time", changeScreenTime * 0.5f, "easetype", iTween.EaseType.easeOutBounce, "looptype", iTween.LoopType.none));
		iTween.MoveTo(universeDore02, iTween.Hash("name", "MoveDore", "islocal", true, "position", new Vector3(0, 0, 0), "delay", changeScreenTime * 0.75f, "time", changeScreenTime * 0.5f, "easetype", iTween.EaseType.easeOutBounce, "looptype", iTween.LoopType.none));

		// A constant 1 to 1 value tween used only as a timer: after 0.75 s (at the default 1.5) it
		// calls ShowUniverseShip with the saved SelectShip index, which defaults to 0.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 1, "onupdate", "non", "oncomplete", "ShowUniverseShip", "oncompleteparams", PlayerPrefs.GetInt("SelectShip",0), "time", changeScreenTime * 0.5f));
		iTween.RotateTo(camm, iTween.Hash("name", "RotateCam", "islocal", true, "rotation", new Vector3(0, 0, 0), "time", changeScreenTime, "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.none));
		iTween.RotateTo(gameObject, iTween.Hash("name", "Rotate", "islocal", true, "rotation", new Vector3(0, 0, 0), "time", changeScreenTime, "oncomplete", "StopMoving", "easetype", iTween.EaseType.easeInOutBack, "looptype", iTween.LoopType.none));
		// Rises to y 100 and then moves back to z -7; ShowAngarGui reverses this path.
		iTween.MoveTo(gameObject, iTween.Hash("name", "Move", "islocal", true, "path", new Vector3[] { new Vector3(0, 0, 0), new Vector3(0, 100, 0), new Vector3(0, 100, -7) }, "time", changeScreenTime, "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.none));
		iTween.MoveTo(telega, iTween.Hash("name", "MoveTelega", "islocal", true, "position", new Vector3(0, 1.5f, -9), "time", changeScreenTime, "easetype", iTween.EaseType.easeInOutBack, "looptype", iTween.LoopType.none));
	}

	private void ShowUniverseShip(int shipIndex)
	{
		if (universeShipCur != null)
			Destroy(universeShipCur);

        // Only indices below the list count spawn a ship; otherwise no new ship is spawned.
        if (universeShips.Count > shipIndex)
        {
            // Spawned 20 units below the origin, then tweened up to zero over 0.3 of
            // changeScreenTime, which is 0.45 s at the default.
            universeShipCur = (GameObject)Instantiate(universeShips[shipIndex], new Vector3(0, -20, 0), Quaternion.identity);
            if (universeInput != null)
            {
                universeInput.universeShipCur = universeShipCur;
            }
        }
		if (universeShipCur != null)
		{
			iTween.MoveTo(	universeShipCur, iTween.Hash("position", Vector3.zero, "time", changeScreenTime * 0.3f, "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.none));
		}

	}

	private void HideUniverseShip()
	{
		if (universeShipCur != null)
			Destroy(universeShipCur);
	}

	private void HideUniverseGui()
	{
		SoundKeeper.soundKeeper.PlaySound("Hangar_LiftDown", me, 1f);

		 universeInput.RebuildProps();

		// Doors slide apart to x 8 and -8 in 0.2 of changeScreenTime.
		iTween.MoveTo(universeDore01, iTween.Hash("name", "MoveDore", "islocal", true, "position", new Vector3(8, 0, 0), "time", changeScreenTime * 0.2f, "easetype", iTween.EaseType.easeOutBounce, "looptype", iTween.LoopType.none));
		iTween.MoveTo(universeDore02, iTween.Hash("name", "MoveDore", "islocal", true, "position", new Vector3(-8, 0, 0), "time", changeScreenTime * 0.2f, "easetype", iTween.EaseType.easeOutBounce, "looptype", iTween.LoopType.none));
		
		if (universeShipCur != null)
		{
			// oncompletetarget sends the HideUniverseShip callback to this object instead of the
			// ship being tweened, so the ship is destroyed after it sinks.
			iTween.MoveTo(universeShipCur, iTween.Hash("position", new Vector3(0, -20, 0), "delay", changeScreenTime * 0.15f, "time", changeScreenTime * 0.3f, "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.none, "oncomplete", "HideUniverseShip", "oncompletetarget", gameObject));
		}

		foreach (var icon in guiUniverse)
		{
			icon.Hide();
		}

		universeGuiShower.HideVendors();
		universeGuiShower.HideMissions();
		universeGuiShower.HidePopup();
	}

	public void ToAchiments()
	{
        if (SoundKeeper.soundKeeper != null)
        {
            SoundKeeper.soundKeeper.StopPlayingAmbient();
            SoundKeeper.soundKeeper.PlaySound("Hangar_Rails", me, 1f);
        }
		
		// Matches the (-15, 45, 0) rotation of the Rotate tween in ShowAchiveGui.
		idleAngles = new Vector3(-15, 45, 0);
		switch (screen)
		{
			case GUIScreen.Angar:
				HideAngarGui();
				break;

			case GUIScreen.Setting:

				break;

			case GUIScreen.Achivment:

				break;

			case GUIScreen.SelectWorld:

				break;

			case GUIScreen.About:
				HideAboutGui();
				break;

			case GUIScreen.ItemPopup:

				HideItemPopUp();
				HideAngarGui();
				break;

			case GUIScreen.OpenFeintOverrideDialogue:
				HideOfPopUp();
				break;

			case GUIScreen.NotEnoughMoneyForShip:

				HideNotEnoughMoneyForShip();
				break;

			case GUIScreen.Exit:

				HideExitPopup();
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}

		if (platforms != null)
			platforms.collider.enabled = false;

		if (back != null)
		back.text = waitText;
		
		mainControlText = backText;
		moving = true;
		screen = GUIScreen.Achivment;

		ShowAchiveGui();

	}

	private void ShowAchiveGui()
	{
		// A timer plays the field sound at 2.3 s, as the slots appear. Nothing is its required
		// onupdate sink.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1.0f, "onupdate",  "Nothing", "time", 2.3f, "oncomplete", "PlayTheSound"));
		foreach (var icon in guiAchivment)
		{
			icon.Show();
		}

		// Delayed to 2.3 s, which lines up with the timer sound above.
		if (achives != null)
			achives.Show(2.3f);

		// With the default changeScreenTime of 1.5, the doors start after 0.375 s and take 0.5 s;
		// the open sound plays through onstart on this object.
		iTween.MoveTo(doreUp, iTween.Hash("name", "MoveDore","onstart",  "PlayDoorOpenSound", "onstarttarget", gameObject,  "islocal", true, "position", new Vector3(0, 5.5f, 0), "delay", changeScreenTime / 4f, "time", changeScreenTime / 3f, "easetype", iTween.EaseType.easeOutBounce, "looptype", iTween.LoopType.none));
		iTween.MoveTo(doreDown, iTween.Hash("name", "MoveDore", "islocal", true, "position", new Vector3(0, -3.5f, 0), "delay", changeScreenTime / 4f, "time", changeScreenTime / 3f, "easetype", iTween.EaseType.easeOutBounce, "looptype", iTween.LoopType.none));
		iTween.RotateTo(camm, iTween.Hash("name", "RotateCam", "islocal", true, "rotation", new Vector3(0, 0, 0), "time", changeScreenTime, "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.none));
		// This tween's completion ends the transition through StopMoving.
		iTween.RotateTo(gameObject, iTween.Hash("name", "Rotate", "islocal", true, "rotation", new Vector3(-15, 45, 0), "time", changeScreenTime, "oncomplete", "StopMoving", "easetype", iTween.EaseType.easeInOutBack, "looptype", iTween.LoopType.none));
		iTween.MoveTo(gameObject, iTween.Hash("name", "Move",   "islocal", true, "position", new Vector3(50, 3, 50), "time", changeScreenTime, "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.none));
		iTween.MoveTo(telega, iTween.Hash("name", "MoveTelega", "islocal", true, "position", new Vector3(0, 1.5f, -9), "time", changeScreenTime, "easetype", iTween.EaseType.easeInOutBack, "looptype", iTween.LoopType.none));
	}

	void PlayDoorOpenSound()
	{
		SoundKeeper.soundKeeper.PlaySound("Hangar_Doors", me, 1f);
	}

    void PlayDoorCloseSound()
    {
        SoundKeeper.soundKeeper.PlaySound("Hangar_Doorsclose", me, 1f);
    }

	void PlayTheSound()
	{
		
		SoundKeeper.soundKeeper.PlaySound("Hangar_FieldAppears", me, 1f);
	}

	void Nothing(float reallyNothing)
	{

	}

	private void HideAchiveGui()
	{

		// Doors close after half of changeScreenTime, which gives the ToAngar move time to start
		// first; the close sound plays on start.
		iTween.MoveTo(doreUp, iTween.Hash("name", "MoveDore", "onstart",  "PlayDoorCloseSound", "onstarttarget", gameObject,  "islocal", true, "position", new Vector3(0, 0, 0), "delay", changeScreenTime / 2f, "time", changeScreenTime / 3f, "easetype", iTween.EaseType.easeOutBounce, "looptype", iTween.LoopType.none));
		iTween.MoveTo(doreDown, iTween.Hash("name", "MoveDore", "islocal", true, "position", new Vector3(0, 0, 0), "delay", changeScreenTime / 2f, "time", changeScreenTime / 3f, "easetype", iTween.EaseType.easeOutBounce, "looptype", iTween.LoopType.none));
		
		foreach (var icon in guiAchivment)
		{
			icon.Hide();
		}

		if (achives != null)
			achives.Hide();


		
		SoundKeeper.soundKeeper.PlaySound("Hangar_FieldGoesBack", me, 1f);
	}

	/// <summary>
	/// Callback from the transition tweens: it shows the final label text and fades tilt back in
	/// over 2 s by driving smoother from 0 to 1 through SmoothreEdit.
	/// </summary>
	private void StopMoving()
	{
		if (back != null)
			back.text = mainControlText;
		smoother = 0f;
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1.0f, "time", 2f, "onupdate", "SmoothreEdit", "easetype", iTween.EaseType.linear));
		moving = false;
	}

	/// <summary>
	/// Ends a popup step without the tilt fade; smoother keeps its current value.
	/// </summary>
	private void StopMovingNotMoving()
	{
		if (back != null)
		back.text = mainControlText;
		moving = false;
	}

	/// <summary>
	/// onupdate target for the StopMoving value tween; it receives values from 0 to 1.
	/// </summary>
	private void SmoothreEdit(float value)
	{
		smoother = value;
	}

	/// <summary>
	/// Exit is shared by the exit popup and the message popup; AchivePopup and the popups sit on
	/// top of Achivment or Angar.
	/// </summary>
	public enum GUIScreen
	{
		Angar,
		
		Setting,
		Achivment,
		SelectWorld,
		About,

		ItemPopup,
		AchivePopup,

		OpenFeintOverrideDialogue,
		NotEnoughMoneyForShip,
		Universe,
		Exit
	}
}
