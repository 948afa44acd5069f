/*
 * Each frame, shows one child per remaining life and hides the children from that count up to
 * index 2. The life count comes from the PlayerAssist or the Player, depending on assist mode.
 */
using UnityEngine;

public class CountLife : MonoBehaviour
{
    void Start ()
    {
    }
    void Update ()
    {
        if(GameManagerGod.ASSIST)
        {
            PlayerAssist p = FindObjectOfType<PlayerAssist>();
            if( p != null ) {
                // With life 1, child 0 shows and children 1 and 2 hide.
                for(int i=0; i<p.life; i++){
                    transform.GetChild(i).gameObject.SetActive(true);
                }
                for(int i=p.life; i<3; i++){
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        else
        {
            Player p = FindObjectOfType<Player>();
            if( p != null ) {
                for(int i=0; i<p.life; i++){
                    transform.GetChild(i).gameObject.SetActive(true);
                }
                for(int i=p.life; i<3; i++){
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        
    }
}
