/*
 * When destroyed with hp at or below zero, decrements life on its grandparent's BigFleet.
 */
using UnityEngine;

public class BigfleetTurret : Middle {
	
	new void OnDestroy() {
		base.OnDestroy ();
		if (hp <= 0) {
			transform.parent.parent.GetComponent<BigFleet>().life--;
		}
	}
}
