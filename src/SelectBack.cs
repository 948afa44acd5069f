/*
 * Runs when the start is confirmed on the select screen. It accelerates this body downward until
 * it passes y -54.5, stops it, launches the Catapalt's child, plays the launch sound and loads
 * scene 2 one second later.
 */
using UnityEngine;
using System.Collections;

public class SelectBack : MonoBehaviour
{
	SoundPlayer se;
	
	void Start()
	{
		se = SoundPlayer.Instance;
	}
		
    public IEnumerator Move(){
        StartCoroutine("playSE");
        while (transform.position.y > -54.5f)
        {
            // Each physics step adds 10 units/s² of downward velocity while the speed is under 40.
            if(GetComponent<Rigidbody2D>().velocity.magnitude < 40){
                GetComponent<Rigidbody2D>().velocity += -10f * Vector2.up * Time.deltaTime;
            }
            yield return new WaitForFixedUpdate();
        }
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        
        FindObjectOfType<Catapalt>().Move();
		
		se.playSE("launch");

        yield return new WaitForSeconds(1);
        
        Application.LoadLevel(2);
    }
    
    /// <summary>
    /// Plays the acceleration sound half a second after Move begins.
    /// </summary>
    IEnumerator playSE(){
        yield return new WaitForSeconds(0.5f);
        
        se.playSE("accel");
    }
}
