/*
 * Droid that slows global time while active and shows a countdown indicator. Ini and every active
 * Update set Time.timeScale to the item's time modifier clamped to [0.1, 1], or to 1 while paused.
 * Remove clears gameActive, which ends that per-frame override, then ramps the time scale back to
 * 1 over 2 real seconds before dying. Die and OnDestroy both reset the time scale to 1.
 */
using UnityEngine;

public sealed class GDADroidTimeScaler : GDADroid
{

	#region Parameters

	/// <summary>The count animator</summary>
	public CountDownAnimator countAnimator;

	/// <summary>The sprite object</summary>
	public GameObject spriteObject;

	/// <summary>The slowdown time</summary>
	private const float SlowdownTime = 2f;

	/// <summary>The indicator scales</summary>
	public float[] indicatorScales;

	#region Angles settings

	/// <summary>The maximum y angle</summary>
	private const float MaxYAngle = -40f;
	/// <summary>The range y</summary>
	private const float RangeY = 30f;

	#endregion

	#endregion

	#region Methods

	/// <summary>Inis this instance.</summary>
	public override void Ini()
    {
        base.Ini();

        // The per-ship scale applies only when the array has an entry for the current ship index.
        if (indicatorScales.Length > CurrentShip)
        {
            transform.localScale = Vector3.one * indicatorScales[CurrentShip];
        }

        // Clamping turns a modifier of 0.05 into 0.1 and 1.5 into 1.
        Time.timeScale = Mathf.Clamp(droidItem.timeModifier, 0.1f, 1f);
    }

	/// <summary>Removes this instance.</summary>
	public override void Remove()
    {

        if (spriteObject != null)
        {
            spriteObject.SetActiveRecursively(false);
        }

        // With gameActive off, Update stops writing the time scale, so the tween below controls it
        // alone.
        droidItem.gameActive = false;

        // ignoretimescale keeps the 2 s ramp in real time, so the slowed clock does not stretch
        // it.
        iTween.ValueTo(gameObject, iTween.Hash("from", droidItem.timeModifier, "to", 1f, "ignoretimescale", true,
               "time", SlowdownTime, "onupdate", "OnExitSlowdown", "oncomplete", "AfterExitSlowdown",
               "looptype", iTween.LoopType.none));
    }

	/// <summary>Called when [exit slowdown].</summary>
	/// <param name="value">The value.</param>
	private void OnExitSlowdown(float value)
    {
        Time.timeScale = value;
    }

	/// <summary>Afters the exit slowdown.</summary>
	private void AfterExitSlowdown()
    {
        Die();
    }

	/// <summary>Dies this instance.</summary>
	public override void Die()
    {
        // The time scale returns to 1 right away, before the base death runs.
        OnDestroy();
        base.Die();
    }

	/// <summary>Called when [destroy].</summary>
	public override void OnDestroy()
    {
        Time.timeScale = 1f;
        base.OnDestroy();
    }

	/// <summary>Updates this instance.</summary>
	public override void Update()
    {
        base.Update();
        if (droidItem.gameActive)
        {
            // Pausing forces normal speed; the slowdown resumes when the pause ends.
            Time.timeScale = GameGlodal.Pause ? 1f : Mathf.Clamp(droidItem.timeModifier, 0.1f, 1f);
        }
        ShowIndicator();
    }

	/// <summary>Shows the indicator.</summary>
	private void ShowIndicator()
    {
        // The countdown runs from 1 at LifeTimer 0 down to 0 at droidItem.time; with time 10 and
        // LifeTimer 4 it shows 0.6.
        countAnimator.CountDown = Mathf.InverseLerp(droidItem.time, 0, LifeTimer);

        // The tilt follows height: y −30 gives 0°, y 0 gives −20°, y 30 or above gives −40°.
        float xAngle = Mathf.Lerp(0f, MaxYAngle, Mathf.InverseLerp(-RangeY, RangeY, transform.position.y));

        transform.eulerAngles = new Vector3(xAngle, 0f, 0f);
    }

	#endregion
}
