/*
 * Narrows THUseGroupItems to items whose exact type is EqupmentDroid.
 */
using System;
using static Player;

public class THUseGroupDroids:THUseGroupItems {
	public override Type ItemType {
		get {
			return typeof(EqupmentDroid);
		}
	}
}
