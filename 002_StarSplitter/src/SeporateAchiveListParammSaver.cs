/// <summary>
/// One counter per rank (THLongDistanceTrucker).
/// </summary>
[System.Serializable]
public class SeporateAchiveListParammSaver:ParammSaver {
	public float progressBronz;
	public float progressBronzMax;
	public float progressSilver;
	public float progressSilverMax;
	public float progressGold;
	public float progressGoldMax;
}
