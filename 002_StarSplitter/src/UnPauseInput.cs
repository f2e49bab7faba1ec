/*
 * Button that ends a pause. Pressing it fades its sprite from the idle color to the pressed color
 * over 0.2 seconds. Releasing it fades back and hides the pause screen. Escape also hides the
 * pause screen, but only once more than 1.2 seconds of real time have passed since Start.
 */
using UnityEngine;

public class UnPauseInput : IconInput
{
	public PauseShow pauseShow;

	public Color colorIdle;

	public Color colorPres;

	private float simpleTimer;

	private float pauseTime;

	private float timeDelay = 1.2f;

	private void ChengeSpriteColor(float f)
	{
		this.sprite = base.gameObject.GetComponent<exSprite>();
		if (this.sprite != null)
		{
			this.sprite.color = Color.Lerp(this.colorIdle, this.colorPres, f);
		}
	}

	protected override void DoIt()
	{
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			0f,
			"to",
			1f,
			"time",
			0.2f,
			"onupdate",
			"ChengeSpriteColor",
			"looptype",
			iTween.LoopType.none
		}));
	}

	protected override void StopIt()
	{
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			1f,
			"to",
			0f,
			"time",
			0.2f,
			"onupdate",
			"ChengeSpriteColor",
			"looptype",
			iTween.LoopType.none
		}));
		if (this.pauseShow != null)
		{
			this.pauseShow.Hide();
		}
	}

	public override void Start()
	{
		base.Start();
		this.pauseTime = Time.realtimeSinceStartup;
	}

	public override void Update()
	{
		base.Update();
		// Real time since startup is used here, not scaled game time.
		this.simpleTimer = Time.realtimeSinceStartup - this.pauseTime;
		if (Input.GetKeyDown(KeyCode.Escape) && this.simpleTimer > this.timeDelay)
		{
			if (this.pauseShow != null)
			{
				this.pauseShow.Hide();
			}
			this.simpleTimer = 0f;
		}
	}
}
