/*
 * On spawn, if Emitter's zanki is not 0, it decrements zanki and after 1.5 s creates
 * playerInstance at (0, -2, 0). Otherwise it calls GameOver after 0.5 s. It destroys itself in
 * both cases.
 */
using UnityEngine;
using System.Collections;

public class PlayerDestroy : MonoBehaviour {

	public GameObject playerInstance;

	IEnumerator Start () {
		
		if (FindObjectOfType<Emitter> ().zanki != 0) {
			FindObjectOfType<Emitter> ().zanki --;
			yield return new WaitForSeconds(1.5f);
			Instantiate (playerInstance, new Vector3 (0, -2, 0), Quaternion.identity);
		} else {
			yield return new WaitForSeconds(0.5f);
			FindObjectOfType<Emitter>().GameOver();
		}
		Destroy (gameObject);
	}

	void OnAnimationFinish(){
		GetComponent<SpriteRenderer> ().enabled = false;
	}

}
