/// <summary>
/// Distance: progressValue is this flight's km, progressMax the lifetime total.
/// </summary>
public class LBTotalKM:TriggerHandlerLeaderBoard {

	public override void OnGameStart() {
		progressValue = 0;
	}

	public override void OnGameUpdate() {
		var km = Tic.KMFromUnit(ShipCamerControll.Speed);
		progressValue += km;
		progressMax += km;
	}
}
