/*
 * Keeps the current universe's flight results. OnGameStart zeroes its four stats and starts
 * counting, OnGameUpdate and OnSetDamag add to them through Stat.Set, and Freez takes the final
 * points and stops. GetSaves and SetSaves carry the whole universe list, so the records last
 * between flights.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The flight's results per universe (km, time, damage dealt, points earned), each with its record;
/// Freez stops the counting when the results show.
/// </summary>
public class THEndOfFly:TriggerHandler {

	[System.Serializable]
	public class Stat {
		public float progressValue;
		public float progressMax;
		public bool newRecord;

		/// <summary>
		/// Each call replaces the value. With progressMax 5, Set(6) makes 6 the record and sets
		/// newRecord, while Set(5) changes only the value; the flag stays set until OnGameStart
		/// clears it.
		/// </summary>
		public void Set(float value) {
			progressValue = value;
			if (value>progressMax) {
				progressMax = value;
				newRecord = true;
			}
		}
	}

	[System.Serializable]
	public class UniverseStat {
		public Stat tKm = new Stat();
		public Stat tTime = new Stat();
		public Stat tDamag = new Stat();
		public Stat tPt = new Stat();
	}

	[System.Serializable]
	public class RecordSaver:ParammSaver {
		public List<UniverseStat> universes;
	}

	public List<UniverseStat> universes = new List<UniverseStat>();
	public int curUniverse;

	bool frozen = true;
	float startPT;

	/// <summary>
	/// Null while frozen or when curUniverse is out of range, so updates before OnGameStart or
	/// after Freez are dropped.
	/// </summary>
	UniverseStat Cur {
		get { return frozen||curUniverse<0||curUniverse>=universes.Count ? null : universes[curUniverse]; }
	}

	public override void OnGameStart() {
		curUniverse = PlayerPrefs.GetInt("curUniverse",0);
		// Pads the list so the saved index is valid: with one entry and curUniverse 2, two stats
		// are added.
		while (universes.Count<=curUniverse)
			universes.Add(new UniverseStat());

		// Only the values and flags are cleared; progressMax keeps the record.
		foreach (var s in new[] {universes[curUniverse].tKm,universes[curUniverse].tTime,universes[curUniverse].tDamag,universes[curUniverse].tPt}) {
			s.progressValue = 0;
			s.newRecord = false;
		}
		startPT = player.PT;
		frozen = false;
	}

	public override void OnGameUpdate() {
		var u = Cur;
		if (u==null)
			return;

		u.tKm.Set(u.tKm.progressValue+Tic.KMFromUnit(ShipCamerControll.Speed));
		if (!GameGlodal.Pause)
			u.tTime.Set(u.tTime.progressValue+Time.deltaTime);
		// Points are the difference from the total at start, so they are set each frame, not
		// added.
		u.tPt.Set(player.PT-startPT);
	}

	public override void OnSetDamag(GameDamager emiter,GameDamager target,float count) {
		var u = Cur;
		if (u!=null)
			u.tDamag.Set(u.tDamag.progressValue+count);
	}

	public void Freez() {
		// The points for distance are added by the results popup just before this call.
		var u = Cur;
		if (u!=null)
			u.tPt.Set(player.PT-startPT);
		frozen = true;
	}

	public override ParammSaver GetSaves() {
		return new RecordSaver {progressValue = progressValue,progressMax = progressMax,universes = universes};
	}

	public override void SetSaves(ParammSaver s) {
		base.SetSaves(s);
		var r = s as RecordSaver;
		if (r!=null&&r.universes!=null)
			universes = r.universes;
	}

	public override void ResetProgress() {
		base.ResetProgress();
		universes.Clear();
	}
}
