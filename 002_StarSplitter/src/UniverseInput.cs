/*
 * Hangar portal selector. A horizontal drag scrubs the "PortalScroller" animation, where time 1 to
 * 4 frames universe index 0 to 3. On release the view snaps to a whole frame. A tap with no drag
 * on an unlocked universe starts the flight: the choice is saved, the ship and camera are tweened,
 * and LoadLevel switches scene. movement tracks the gesture: HoldIt sets Scroll, StopIt resets it
 * to Non, and Go sets it to Go. Four lines follow the corner locators of the framed portal and
 * turn red when that universe is locked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UniverseInput : IconInput
{
	[Serializable]
	public class Lines
	{
		public LineRenderer ur;

		public LineRenderer ul;

		public LineRenderer dr;

		public LineRenderer dl;
	}

	[Serializable]
	public class Locators
	{
		public Transform ur;

		public Transform ul;

		public Transform dr;

		public Transform dl;

		public Color startColor;

		public Color endColor;
	}

	[Serializable]
	public class Portal
	{
		public exSpriteFont name;

		public exSpriteFont state;

		public exSpriteFont kmLeft;

		public List<Renderer> renderers;

		public List<Color> idleColors;

		public List<Color> lockedColor;
	}

	public enum MovementType
	{
		Non,
		Scroll,
		Go
	}

	public LocalizationContent localizationContent;

	[HideInInspector]
	public GameObject universeShipCur;

	[HideInInspector]
	public UniverseInput.MovementType movement;

	public Player player;

	public GameObject[] ships;

	public AngarCameraControll cameraControll;

	public Animation worldScroll;

	public UniverseInput.Lines lines;

	public List<UniverseInput.Locators> locatorses;

	public List<UniverseInput.Portal> portals;

	public UniverseGuiShower universeGuiShower;

	private string waitText;

	private string portalLockedText;

	private string backText;

	private string kmLeftText;

	private string kmText;

	public THLongDistanceTrucker LDTHandler;

	private int curUniverse;

	private float targetFrame;

	private float lastTargetFrame;

	private bool scrolling;

	private float vel;

	private int framedUniverse;

	public int level = 2;

	/// <summary>
	/// Local waypoints for the ship's flight tween in Go.
	/// </summary>
	public Vector3[] path = new Vector3[]
	{
		new Vector3(0f, 102.5f, -2.4f),
		new Vector3(0f, 102.5f, 60f),
		new Vector3(0f, 200f, 340f)
	};

	/// <summary>
	/// Cleared by Go, so dragging stops moving the view once a flight has begun.
	/// </summary>
	private bool canScroll = true;

	private void Awake()
	{
		ButtonsInfo buttonsInfo = null;
		if (this.localizationContent != null)
		{
			buttonsInfo = this.localizationContent.GetButtonsInfo();
		}
		if (buttonsInfo == null)
		{
			return;
		}
		this.waitText = buttonsInfo.waitButtonText;
		this.portalLockedText = buttonsInfo.lockedText;
		this.backText = buttonsInfo.backButtonText;
		this.kmLeftText = buttonsInfo.kmLeftText;
		this.kmText = buttonsInfo.kmText;
	}

	/// <summary>
	/// Null when there is no worldScroll; otherwise the "PortalScroller" state that every scroll
	/// step samples.
	/// </summary>
	private AnimationState WorldAnimation
	{
		get
		{
		    return (!(this.worldScroll != null)) ? null : this.worldScroll["PortalScroller"];
		}
	}

	/// <summary>
	/// Empty, so the base sound hook is silent here; this class plays its own sounds in HoldIt and
	/// Go.
	/// </summary>
	public override void PlaySound()
	{
	}

	/// <summary>
	/// Updates portal i from universe i, so portals needs at least as many entries as there are
	/// universes. Each renderer's colors come from the list entry at the same index.
	/// </summary>
	public void RebuildProps()
	{
	    for (int i = 0; i < this.player.angar.universes.Count; i++)
	    {
	        Player.Universe universe = this.player.angar.universes[i];
	        this.portals[i].name.text = universe.localizedName;
	        if (universe.State == Player.Item.AvalibleState.Locked)
	        {
	            this.portals[i].state.text = this.portalLockedText;
	            string targetName = string.Empty;
	            int remainingKm;
	            switch (universe.unlockTrigger)
	            {
	            case "Long-Distance trucker Bronze":
	                remainingKm = Mathf.FloorToInt(this.LDTHandler.bronzVal - this.LDTHandler.progressBronz);
	                targetName = this.LDTHandler.bronzUnivers;
	                break;
	            case "Long-Distance trucker Silver":
	                remainingKm = Mathf.FloorToInt(this.LDTHandler.silverVal - this.LDTHandler.progressSilver);
	                targetName = this.LDTHandler.silverUnivers;
	                break;
	            case "Long-Distance trucker Gold":
	                remainingKm = Mathf.FloorToInt(this.LDTHandler.goldVal - this.LDTHandler.progressGold);
	                targetName = this.LDTHandler.goldUnivers;
	                break;
	            default:
	                remainingKm = 0;
	                break;
	            }
	            string targetLocalizedName = string.Empty;
	            // Turns the target universe's internal name into its localized name; if nothing
	            // matches, the name stays empty.
	            foreach (Player.Universe candidate in this.player.angar.universes)
	            {
	                if (candidate.name == targetName)
	                {
	                    targetLocalizedName = candidate.localizedName;
	                    break;
	                }
	            }
	            // The text takes three lines: the distance with the km text, then the km-left
	            // text, then the target universe name.
	            this.portals[i].kmLeft.text = string.Concat(new object[]
	            {
	                Mathf.FloorToInt(remainingKm),
	                " ",
	                this.kmText,
	                "\n",
	                this.kmLeftText,
	                "\n",
	                targetLocalizedName
	            });
	            for (int j = 0; j < this.portals[i].renderers.Count; j++)
	            {
	                Renderer portalRenderer = this.portals[i].renderers[j];
	                // _Color is preferred and _TintColor is the fallback. Writing through
	                // .material gives each renderer its own material instance, so the shared
	                // material stays untouched.
	                if (portalRenderer.sharedMaterial.HasProperty("_Color"))
	                {
	                    portalRenderer.material.color = this.portals[i].lockedColor[j];
	                }
	                else if (portalRenderer.sharedMaterial.HasProperty("_TintColor"))
	                {
	                    portalRenderer.material.SetColor("_TintColor", this.portals[i].lockedColor[j]);
	                }
	            }
	        }
	        else
	        {
	            this.portals[i].state.text = string.Empty;
	            for (int k = 0; k < this.portals[i].renderers.Count; k++)
	            {
	                Renderer portalRenderer = this.portals[i].renderers[k];
	                if (portalRenderer.sharedMaterial.HasProperty("_Color"))
	                {
	                    portalRenderer.material.color = this.portals[i].idleColors[k];
	                }
	                else if (portalRenderer.sharedMaterial.HasProperty("_TintColor"))
	                {
	                    portalRenderer.material.SetColor("_TintColor", this.portals[i].idleColors[k]);
	                }
	            }
	        }
	    }
	}

	/// <summary>
	/// Editor helper. It records each renderer's current shared-material color as its idle color,
	/// one entry per renderer, in the same order RebuildProps reads them.
	/// </summary>
	[ContextMenu("Set Idle Colors")]
	private void SerIdleColors()
	{
	    foreach (UniverseInput.Portal portal in this.portals)
	    {
	        portal.idleColors = new List<Color>();
	        foreach (Renderer portalRenderer in portal.renderers)
	        {
	            if (portalRenderer.sharedMaterial.HasProperty("_Color"))
	            {
	                portal.idleColors.Add(portalRenderer.sharedMaterial.color);
	            }
	            else
	            {
	                portal.idleColors.Add(portalRenderer.sharedMaterial.GetColor("_TintColor"));
	            }
	        }
	    }
	}

	public override void Start()
	{
	    base.Start();
	    this.movement = UniverseInput.MovementType.Non;
	    // Restores the last universe chosen, and poses the animation at its frame (index + 1) at
	    // once. Nothing plays; the animation is only sampled.
	    this.curUniverse = PlayerPrefs.GetInt("curUniverse", 0);
	    if (this.WorldAnimation != null)
	    {
	        this.WorldAnimation.weight = 1f;
	        this.targetFrame = this.curUniverse + 1;
	        this.WorldAnimation.time = this.curUniverse + 1;
	        this.WorldAnimation.enabled = true;
	        this.worldScroll.Sample();
	        this.WorldAnimation.enabled = false;
	        if (this.player.angar.universes.Count > this.curUniverse && this.player.angar.universes[this.curUniverse].State == Player.Item.AvalibleState.Locked)
	        {
	            this.lines.ur.SetColors(Color.red, Color.red);
	            this.lines.ul.SetColors(Color.red, Color.red);
	            this.lines.dr.SetColors(Color.red, Color.red);
	            this.lines.dl.SetColors(Color.red, Color.red);
	        }
	        else
	        {
	            this.lines.ur.SetColors(this.locatorses[this.curUniverse].startColor, this.locatorses[this.curUniverse].endColor);
	            this.lines.ul.SetColors(this.locatorses[this.curUniverse].startColor, this.locatorses[this.curUniverse].endColor);
	            this.lines.dr.SetColors(this.locatorses[this.curUniverse].startColor, this.locatorses[this.curUniverse].endColor);
	            this.lines.dl.SetColors(this.locatorses[this.curUniverse].startColor, this.locatorses[this.curUniverse].endColor);
	        }
	    }
	}
	
	/// <summary>
	/// Press: the current target frame becomes the base that ScrollFinger adds drag offsets to.
	/// </summary>
	protected override void DoIt()
	{
	    this.lastTargetFrame = this.targetFrame;
	}
	
	protected override void HoldIt()
	{
	    if (this.movement != UniverseInput.MovementType.Non)
	    {
	        return;
	    }
	    // A press turns into a scroll only after the finger moves more than 5% of the screen
	    // width. Smaller movements still count as a tap.
	    if (Mathf.Abs(this.input.DeltPosition.magnitude) <= Screen.width * 0.05f)
	    {
	        return;
	    }
	    this.movement = UniverseInput.MovementType.Scroll;
	    this.scrolling = true;
	    SoundKeeper.soundKeeper.PlaySound("Hangar_PalletScroll", base.transform, 1f);
	}

	public override void Update()
	{
	    base.Update();
	    switch (this.movement)
	    {
	    case UniverseInput.MovementType.Non:
	        // After a release, snapping waits until time is inside 1 to 4, or until the velocity
	        // drops to 1 or less. Positive velocity rounds up and other velocity rounds down. For
	        // example, time 2.3 with vel 0.5 gives frame 3 and universe index 2.
	        if (this.scrolling && ((this.WorldAnimation.time >= 1f && this.WorldAnimation.time <= 4f) || Mathf.Abs(this.vel) <= 1f))
	        {
	            this.targetFrame = (this.vel <= 0f) ? Mathf.Floor(Mathf.Clamp(this.WorldAnimation.time, 1f, 4f)) : Mathf.Ceil(Mathf.Clamp(this.WorldAnimation.time, 1f, 4f));
	            this.curUniverse = Mathf.RoundToInt(this.targetFrame) - 1;
	            this.scrolling = false;
	        }
	        break;
	    case UniverseInput.MovementType.Scroll:
	        this.ScrollFinger();
	        break;
	    }
	    // SmoothDamp moves the animation time toward the target with a 0.5-second smooth time.
	    // Turning the state on, sampling and turning it off poses the scene without letting the
	    // animation play.
	    if (this.WorldAnimation != null && this.WorldAnimation.time != this.targetFrame)
	    {
	        this.WorldAnimation.weight = 1f;
	        this.WorldAnimation.time = Mathf.SmoothDamp(this.WorldAnimation.time, this.targetFrame, ref this.vel, 0.5f);
	        this.WorldAnimation.enabled = true;
	        this.worldScroll.Sample();
	        this.WorldAnimation.enabled = false;
	        int lastFramedUniverse = this.framedUniverse;
	        // Nearest frame gives the portal the frame lines follow, clamped to the locators, e.g.
	        // time 2.6 gives framedUniverse 2.
	        this.framedUniverse = Mathf.Clamp(Mathf.RoundToInt(this.WorldAnimation.time), 1, this.locatorses.Count) - 1;
	        if (this.framedUniverse != lastFramedUniverse)
	        {
	            if (this.player.angar.universes.Count > this.framedUniverse && this.player.angar.universes[this.framedUniverse].State == Player.Item.AvalibleState.Locked)
	            {
	                this.lines.ur.SetColors(Color.red, Color.red);
	                this.lines.ul.SetColors(Color.red, Color.red);
	                this.lines.dr.SetColors(Color.red, Color.red);
	                this.lines.dl.SetColors(Color.red, Color.red);
	            }
	            else
	            {
	                this.lines.ur.SetColors(this.locatorses[this.framedUniverse].startColor, this.locatorses[this.framedUniverse].endColor);
	                this.lines.ul.SetColors(this.locatorses[this.framedUniverse].startColor, this.locatorses[this.framedUniverse].endColor);
	                this.lines.dr.SetColors(this.locatorses[this.framedUniverse].startColor, this.locatorses[this.framedUniverse].endColor);
	                this.lines.dl.SetColors(this.locatorses[this.framedUniverse].startColor, this.locatorses[this.framedUniverse].endColor);
	            }
	        }
	        // Each line's second point is set to the framed portal's corner, as an offset from the
	        // line's own position.
	        this.lines.ur.SetPosition(1, this.locatorses[this.framedUniverse].ur.position - this.lines.ur.transform.position);
	        this.lines.ul.SetPosition(1, this.locatorses[this.framedUniverse].ul.position - this.lines.ul.transform.position);
	        this.lines.dr.SetPosition(1, this.locatorses[this.framedUniverse].dr.position - this.lines.dr.transform.position);
	        this.lines.dl.SetPosition(1, this.locatorses[this.framedUniverse].dl.position - this.lines.dl.transform.position);
	    }
	}

	/// <summary>
	/// Dragging the full screen width moves two frames. For example, with a width of 1000, a drag
	/// of -500 from base 3 gives 2. The result is clamped to the clip length.
	/// </summary>
	private void ScrollFinger()
	{
	    if (this.canScroll)
	    {
	        this.targetFrame = Mathf.Clamp(this.input.DeltPosition.x / Screen.width * 2f + this.lastTargetFrame, 0f, this.WorldAnimation.length);
	    }
	}

	/// <summary>
	/// A tap starts the flight only for an unlocked universe, and only while the camera shows the
	/// Universe screen. A scroll release adds the current velocity to the target as a fling. In
	/// both cases movement goes back to Non.
	/// </summary>
	protected override void StopIt()
	{
	    switch (this.movement)
	    {
	    case UniverseInput.MovementType.Non:
	        if (this.player.angar.universes.Count > this.curUniverse && this.player.angar.universes[this.curUniverse].State != Player.Item.AvalibleState.Locked)
	        {
	            if (this.cameraControll.screen != AngarCameraControll.GUIScreen.Universe)
	            {
	                return;
	            }
	            this.Go();
	            Hashtable eventParams = new Hashtable();
	            eventParams.Add("UniverseId", this.curUniverse.ToString());
	            Flurry.DoEvent("StartFlying", eventParams);
	        }
	        break;
	    case UniverseInput.MovementType.Scroll:
	        this.targetFrame = Mathf.Clamp(this.targetFrame + this.vel, 0f, this.WorldAnimation.length);
	        break;
	    }
	    this.movement = UniverseInput.MovementType.Non;
	}

	/// <summary>
	/// Nothing happens while a universe popup is open. The sound and the saved choice come before
	/// the ship check, so they happen even when no ship is mapped.
	/// </summary>
	private void Go()
	{
	    if (this.universeGuiShower.popupObject != null)
	    {
	        return;
	    }
	    SoundKeeper.soundKeeper.PlaySound("Flight_Acceleration", base.transform, 1f);
	    this.movement = UniverseInput.MovementType.Go;
	    PlayerPrefs.SetInt("curUniverse", this.curUniverse);
	    UniversePlatformMapper universePlatformMapper = null;
	    if (this.universeShipCur != null)
	    {
	        universePlatformMapper = this.universeShipCur.GetComponent<UniversePlatformMapper>();
	    }
	    if (universePlatformMapper == null)
	    {
	        return;
	    }
	    if (universePlatformMapper.ship == null)
	    {
	        return;
	    }
	    this.canScroll = false;
	    if (this.cameraControll != null)
	    {
	        if (this.cameraControll.back != null)
	        {
	            this.cameraControll.back.text = this.waitText;
	        }
	        this.cameraControll.mainControlText = this.backText;
	        this.cameraControll.moving = true;
	        this.universeGuiShower.HideMissions();
	        this.universeGuiShower.HideVendors();
	        this.cameraControll.guiUniverse[5].Hide();
	        this.cameraControll.guiUniverse[6].Hide();
	        // The ship flies the path over 2 seconds and then calls LoadLevel on this object.
	        // Meanwhile the camera moves to (0, 80, 50) over the same time.
	        iTween.MoveTo(universePlatformMapper.ship, iTween.Hash(new object[]
	        {
	            "name",
	            "Move",
	            "islocal",
	            true,
	            "path",
	            this.path,
	            "time",
	            2f,
	            "easetype",
	            iTween.EaseType.easeInSine,
	            "oncomplete",
	            "LoadLevel",
	            "oncompletetarget",
	            base.gameObject,
	            "looptype",
	            iTween.LoopType.none
	        }));
	        iTween.MoveTo(this.cameraControll.camm, iTween.Hash(new object[]
	        {
	            "islocal",
	            true,
	            "position",
	            new Vector3(0f, 80f, 50f),
	            "time",
	            2f,
	            "easetype",
	            iTween.EaseType.easeInSine,
	            "looptype",
	            iTween.LoopType.none
	        }));
	    }
	}

	private void LoadLevel()
	{
	    // Uses the saved ship index to pick the prefab, which defaults to index 0. It also
	    // unpauses the game and tells trigger listeners that the hangar has ended.
	    int shipIndex = PlayerPrefs.GetInt("SelectShip", 0);
	    GameObject ship = this.ships[shipIndex];
	    if (ship != null)
	    {
	        GameGlodal.selectedShip = ship;
	    }
	    GameGlodal.Pause = false;
	    Player.triggerHandlerPublesher.AngarEnd();
	    // Scene 4 is loaded with AsyncLoader.level set to the level field.
	    AsyncLoader.level = this.level;
	    Application.LoadLevel(4);
	}

	private void OnDrawGizmosSelected()
	{
	}
}
