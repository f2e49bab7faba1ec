/*
 * Button that toggles the vendors panel. Press turns feedback on. Release turns it off, logs a
 * "VendorsButton" event, and shows or hides the vendors panel: Invis shows it, Vis hides it.
 */
using System.Collections;
using UnityEngine;

public class VendorsInput : ButtonFeedbackInput
{
	public enum State
	{
		Invis,
		Vis
	}

	public Color colorPresActive;

	public Color colorActive;

	public AngarCameraControll CameraControll;

	private UniverseGuiShower universeShower;

	public VendorsInput.State iconState;

	/// <summary>
	/// Caches the GUI shower from CameraControll, which must be assigned before Start.
	/// </summary>
	public override void Start()
	{
		base.Start();
		this.universeShower = this.CameraControll.universeGuiShower;
	}

	/// <summary>
	/// Blends the sprite color between a state's two colors: active toward pressed-active for
	/// Invis, and idle toward pressed for Vis.
	/// </summary>
	private void Tap(float f)
	{
	    switch (this.iconState)
	    {
	    case VendorsInput.State.Invis:
	        this.sprite.color = Color.Lerp(this.colorActive, this.colorPresActive, f);
	        break;
	    case VendorsInput.State.Vis:
	        this.sprite.color = Color.Lerp(this.colorIdle, this.colorPres, f);
	        break;
	    }
	}
	
	private void StopTap(float f)
	{
	    switch (this.iconState)
	    {
	    case VendorsInput.State.Invis:
	        this.sprite.color = Color.Lerp(this.colorIdle, this.colorPresActive, f);
	        break;
	    case VendorsInput.State.Vis:
	        this.sprite.color = Color.Lerp(this.colorActive, this.colorPres, f);
	        break;
	    }
	}
	
	private void RemoteTap(float f)
	{
	    this.sprite.color = Color.Lerp(this.colorActive, this.colorIdle, f);
	}
	
	protected override void DoIt()
	{
	    this.FeedbackOn();
	}
	
	protected override void StopIt()
	{
	    this.FeedbackOff();
	    Flurry.DoEvent("VendorsButton", new Hashtable());
	    switch (this.iconState)
	    {
	    case VendorsInput.State.Invis:
	        this.universeShower.ShowVendors();
	        break;
	    case VendorsInput.State.Vis:
	        this.universeShower.HideVendors();
	        break;
	    }
	}
}
