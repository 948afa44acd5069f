/*
 * Holds the detachable weapon's attacks, which Stage4boss starts and stops by name during its
 * second phase. startMove moves the weapon down and only then turns on its colliders, and
 * Fire_beam starts a beam on each child of child 0.
 */
using UnityEngine;
using System.Collections;

public class Stage4bossweapon : Enemy {

	public GameObject beamcharge;
	public GameObject beam;
	public GameObject mine;

	private Pool_effect pooleffect;

	void Start(){
		base.Start ();
		pooleffect = Pool_effect.Instance;
	}

	void Update () {}

	public IEnumerator startMove()
	{
		yield return StartCoroutine (Move (new Vector3 (0,-5,0), 5 ));
		BoxCollider2D[] bcs = GetComponents<BoxCollider2D> ();
		foreach (BoxCollider2D bc in bcs) {
			bc.enabled = true;
		}
	}

	public IEnumerator Fire_wayRotate(){
		float waittime = 0.4f;
		float vel = 5f;
		
		// Turns +10 per step, the opposite of the boss's own Fire_wayRotate, so the two patterns
		// counter-rotate.
		for (int i = 0; i < 60; i++) {
			Fire_circle_orange(transform.GetChild(1),4,3,vel);
			transform.GetChild(1).Rotate(0,0,10);
			yield return new WaitForSeconds(waittime);
		}
	}

	public void Fire_beam()
	{
		foreach (Transform tr in transform.GetChild(0)) {
			StartCoroutine(Fire_Beam(tr,2f,beamcharge,beam));
		}
	}

	public IEnumerator Fire_mine(){
		yield return new WaitForSeconds(0.5f);
		while (true) {
			// Mines come from children 0 and 1 of child 2 for five volleys, then from children 2
			// and 3, with 1.5 s between sides; child 2 needs four children.
			for(int i=0;i<5;i++){
				for(int j=0;j<2;j++){
					pooleffect.Get_smog(transform.GetChild(2).GetChild(j));
					Instantiate (mine, transform.GetChild(2).GetChild(j).position,transform.GetChild(2).GetChild(j).rotation);
				}
				sp.playSE("child");
				yield return new WaitForSeconds(0.1f);
			}
			yield return new WaitForSeconds (1.5f);
			for(int i=0;i<5;i++){
				for(int j=2;j<4;j++){
					pooleffect.Get_smog(transform.GetChild(2).GetChild(j));
					Instantiate (mine, transform.GetChild(2).GetChild(j).position,transform.GetChild(2).GetChild(j).rotation);
				}
				sp.playSE("child");
				yield return new WaitForSeconds(0.1f);
			}
			yield return new WaitForSeconds (1.5f);
		}
	}

	public IEnumerator Fire_gatling(){
		while (true) {
			foreach(Transform tr in transform.GetChild(3)){
				Rotate_toPlayer(tr);
				// Aims once, then fires 10 bullets on consecutive fixed steps before the 1.5 s
				// pause.
				for(int i=0;i<10;i++){
					pe.FireBullet_green(4,3f,1f,tr);
					yield return new WaitForFixedUpdate();
				}
				yield return new WaitForSeconds(1.5f);
			}
		}
	}
}
