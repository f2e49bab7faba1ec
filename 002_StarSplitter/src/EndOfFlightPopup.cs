/*
 * Shows the end-of-flight results. Awake sets the localized labels. Start credits points for the
 * distance flown, places and shows the buttons, reports stats through Flurry.DoEvent, removes the
 * pause pivot, freezes the handler and fills the record labels and medals for the current
 * universe. Each of the four counters flickers random numbers for 0.5 to 2 s, driven by a
 * throwaway iTween timer object that calls RandomNumbers on each update and Set at the end.
 * Universe statistics are read only when curUniverse indexes into hendler.universes.
 */
using UnityEngine;
using System.Collections;

public class EndOfFlightPopup : MonoBehaviour
{

	public LocalizationContent localizationContent;

	public exSpriteFont header;

	public exSpriteFont totalKmText;
	public exSpriteFont flyingTimeText;
	public exSpriteFont damageDealtText;
	public exSpriteFont pointsEarnedText;
	public exSpriteFont shareResultsText;
	public exSpriteFont faceBookText;
	public exSpriteFont twitterText;
	public exSpriteFont continueText;

	public exSpriteFont totalKm;
	public exSpriteFont damageDealt;
	public exSpriteFont totalTime;
	public exSpriteFont pointsEarned;

	public exSpriteFont totalKmRecord;
	public exSpriteFont damageDealtRecord;
	public exSpriteFont totalTimeRecord;
	public exSpriteFont pointsEarnedRecord;

	public BlinkingRecord totalKmBlink;
	public BlinkingRecord damageDealtBlink;
	public BlinkingRecord totalTimeBlink;
	public BlinkingRecord pointsEarnedBlink;

	[System.Serializable]
	public class BlinkingRecord
	{
		public FadeInSprite medalLeft;
		public FadeInSprite medalRight;
		public FadeInSprite counter;
	}

	public IconShower[] inter;
	public THEndOfFly hendler;
	public RecievedDamageHandler recievedDamage;

	private GameObject pauseShow;

	/// <summary>
	/// Holds only the most recently created timer object.
	/// </summary>
	private GameObject scrollTimer;

	public float yButtonPos = -46;

	private readonly string endOfFlightEvent = "End of flight";

	private string newRecordText = string.Empty;
	private string recordText = string.Empty;
	private string noRecordText = string.Empty;

	void Awake()
	{

		ButtonsInfo info = null;
		if (localizationContent != null)
		{
			info = localizationContent.GetButtonsInfo();
		}

		// Without ButtonsInfo the labels keep their scene text and the three cached strings stay
		// empty, so the record labels begin with a bare line break.
		if (info == null)
			return;
		if (shareResultsText != null)
		{
			shareResultsText.text = info.endFlyShareText;
		}
		if (totalKmText != null)
		{
			totalKmText.text = info.totalKmText;
		}
		if (flyingTimeText != null)
		{
			flyingTimeText.text = info.flyingTimeText;
		}
		if (damageDealtText != null)
		{
			damageDealtText.text = info.damageDealtText;
		}
		if (pointsEarnedText != null)
		{
			pointsEarnedText.text = info.pointsEarnedText;
		}
		if (faceBookText != null)
		{
			faceBookText.text = info.facebookText;
		}
		if (twitterText != null)
		{
			twitterText.text = info.twitterText;
		}
		if (continueText != null)
		{
			continueText.text = info.continueButtonText;
		}
		newRecordText = info.newRecordText;
		recordText = info.recordText;
		noRecordText = info.endFlyCaptionText;
	}

	void Start()
	{
		var eventParams = new Hashtable();

		// Points grow by floor(PTFromTic * ticks at the ship's z); e.g. a rate of 0.5 over 101
		// ticks adds 50.
		Mapper.mapper.player.PT += Mathf.FloorToInt(Mapper.mapper.PTFromTic * Tic.TicFromUnit(Mapper.mapper.curShip.transform.position.z));
		Player.syncPublesher.Synced();

		foreach (var shower in inter)
		{
			// The world point (0, yButtonPos, 0) is projected by the main camera and divided by
			// Screen.height to give a 0..1 fraction; e.g. screen y 200 on an 800-pixel screen
			// gives 0.25, used for both the show and the hide y.
			Vector3 butonPos = new Vector3(0, yButtonPos, 0);
			Vector3 buttonScreenPos = Camera.mainCamera.WorldToScreenPoint(butonPos);
			float buttonScreenY = buttonScreenPos.y / Screen.height;
			shower.showPos.y = buttonScreenY;
			shower.hidePos.y = buttonScreenY;
			shower.Show();
		}

		// Counters 1 to 4 (km, time, damage, points) settle 0.5 s apart; the number selects the
		// label in RandomNumbers and in Set.
		ForScrolling(0.5f, 1, 1);
		ForScrolling(1, 2, 2);
		ForScrolling(1.5f, 3, 3);
		ForScrolling(2, 4, 4);

		// Stats for a universe past the end of the list are left out of the event; damage received
		// is added in every case.
		if (hendler.universes.Count > hendler.curUniverse)
		{
			eventParams.Add("universe", hendler.curUniverse.ToString("0"));
			eventParams.Add("total km", hendler.universes[hendler.curUniverse].tKm.progressValue.ToString("0,00"));
			eventParams.Add("total time", hendler.universes[hendler.curUniverse].tTime.progressValue.ToString("0,00"));
			eventParams.Add("damage dealt", hendler.universes[hendler.curUniverse].tDamag.progressValue.ToString("0,00"));
			eventParams.Add("earned points", hendler.universes[hendler.curUniverse].tPt.progressValue.ToString("0,00"));
		}
		eventParams.Add("damage recieved", recievedDamage.progressValue.ToString("0,00"));
		Flurry.DoEvent(endOfFlightEvent, eventParams);

		pauseShow = GameObject.Find("PausePivit");
		DestroyImmediate(pauseShow);
		hendler.Freez();

		if (hendler.universes.Count > hendler.curUniverse)
		{
			// Record labels show the stored maximum, floored, under the localized record caption.
			totalKmRecord.text = recordText + "\n" + Mathf.FloorToInt(hendler.universes[hendler.curUniverse].tKm.progressMax).ToString();
			damageDealtRecord.text = recordText + "\n" + Mathf.FloorToInt(hendler.universes[hendler.curUniverse].tDamag.progressMax).ToString();
			totalTimeRecord.text = recordText + "\n" + Mathf.FloorToInt(hendler.universes[hendler.curUniverse].tTime.progressMax).ToString();
			pointsEarnedRecord.text = recordText + "\n" + Mathf.FloorToInt(hendler.universes[hendler.curUniverse].tPt.progressMax).ToString();

			// The medals and counter of each new record get Show(baseOffset), with an offset 0.5
			// larger than the previous record's, in km, time, points, damage order; e.g. records
			// in km and points get 2 and 2.5.
			float baseOffset = 2f;

			bool anyRecord = false;
			if (hendler.universes[hendler.curUniverse].tKm.newRecord)
			{
				totalKmBlink.medalLeft.Show(baseOffset);
				totalKmBlink.medalRight.Show(baseOffset);
				totalKmBlink.counter.Show(baseOffset);
				baseOffset += 0.5f;
				anyRecord = true;
			}

			if (hendler.universes[hendler.curUniverse].tTime.newRecord)
			{
				totalTimeBlink.medalLeft.Show(baseOffset);
				totalTimeBlink.medalRight.Show(baseOffset);
				totalTimeBlink.counter.Show(baseOffset);
				baseOffset += 0.5f;
				anyRecord = true;
			}

			if (hendler.universes[hendler.curUniverse].tPt.newRecord)
			{
				pointsEarnedBlink.medalLeft.Show(baseOffset);
				pointsEarnedBlink.medalRight.Show(baseOffset);
				pointsEarnedBlink.counter.Show(baseOffset);
				baseOffset += 0.5f;
				anyRecord = true;
			}

			if (hendler.universes[hendler.curUniverse].tDamag.newRecord)
			{
				damageDealtBlink.medalLeft.Show(baseOffset);
				damageDealtBlink.medalRight.Show(baseOffset);
				damageDealtBlink.counter.Show(baseOffset);
				anyRecord = true;
			}

			// The header shows newRecordText when at least one record was set and the
			// end-of-flight caption otherwise.
			if (anyRecord)
			{
				header.text = newRecordText;
			}
			else
			{
				header.text = noRecordText;
			}
		}
	}

	void Update()
	{

	}

	private void ForScrolling(float timeToScroll, int counter, int counterToSet)
	{
		// On an empty object a zero ScaleBy shows nothing, so the tween only serves as a timer
		// whose update and complete callbacks go to this popup, ignoring time scale.
		scrollTimer = new GameObject();
		iTween.ScaleBy(scrollTimer, iTween.Hash("amount", new Vector3(0, 0, 0), "onupdate", "RandomNumbers", "onupdateparams", counter, "onupdatetarget", gameObject, "time", timeToScroll, "oncomplete", "Set", "oncompleteparams", counterToSet, "oncompletetarget", gameObject, "ignoretimescale", true));
	}

	private void RandomNumbers(int counter)
	{
		switch (counter)
		{
			case 1:
				// Range with int bounds excludes the top, so the placeholders run from 1111 to
				// 9998.
				totalKm.text = UnityEngine.Random.Range(1111, 9999).ToString();
				break;
			case 2:
				totalTime.text = UnityEngine.Random.Range(1111, 9999).ToString();
				break;
			case 3:
				damageDealt.text = UnityEngine.Random.Range(1111, 9999).ToString();
				break;
			case 4:
				pointsEarned.text = UnityEngine.Random.Range(1111, 9999).ToString();
				break;

		}
	}

	/// <summary>
	/// Checks the universe index as Start does; past the list the counter is left as it is.
	/// </summary>
	private void Set(int counter)
	{
		if (hendler.universes.Count <= hendler.curUniverse)
			return;
		switch (counter)
		{
			case 1:
				// Final values are the current universe's progress values, floored, replacing the
				// random placeholders.
				totalKm.text = Mathf.FloorToInt(hendler.universes[hendler.curUniverse].tKm.progressValue).ToString();
				break;
			case 2:
				totalTime.text = Mathf.FloorToInt(hendler.universes[hendler.curUniverse].tTime.progressValue).ToString();
				break;
			case 3:
				damageDealt.text = Mathf.FloorToInt(hendler.universes[hendler.curUniverse].tDamag.progressValue).ToString();
				break;
			case 4:
				pointsEarned.text = Mathf.FloorToInt(hendler.universes[hendler.curUniverse].tPt.progressValue).ToString();
				break;
		}
	}

	private IEnumerator CounterScroller(GameObject counter, float timeToScroll, int value)
	{
		float i = 0;

		while (i <= timeToScroll * 20)
		{
			string digit1 = UnityEngine.Random.Range(0, 9).ToString();
			string digit2 = UnityEngine.Random.Range(0, 9).ToString();
			string digit3 = UnityEngine.Random.Range(0, 9).ToString();
			string digit4 = UnityEngine.Random.Range(0, 9).ToString();
			string scrollValue = digit1 + digit2 + digit3 + digit4;
			yield return new WaitForSeconds(0.01f);
			counter.GetComponent<exSpriteFont>().text = scrollValue;
			i++;
		}
		counter.GetComponent<exSpriteFont>().text = value.ToString();
	}
}
