/// <summary>
/// A handler's progress as kept in the save.
/// </summary>
[System.Serializable]
public class ParammSaver {
	public float progressValue;
	public float progressMax;
}
