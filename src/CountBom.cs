/*
 * Each frame, shows as many children of this object as the player has bombs and hides the rest.
 * The bomb count comes from the PlayerAssist when GameManagerGod.ASSIST is set, otherwise from the
 * Player.
 */
using UnityEngine;

public class CountBom : MonoBehaviour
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
                for(int i=0; i<transform.childCount; i++){
                    // Child i shows when i+1 <= bom. With bom 2 and four children, children 0 and
                    // 1 show and 2 and 3 hide. If no player is found, the icons keep their last
                    // state.
                    if(i+1 <= p.bom){
                        transform.GetChild(i).gameObject.SetActive(true);
                    }else{
                        transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            Player p = FindObjectOfType<Player>();
            if( p != null ) {
                for(int i=0; i<transform.childCount; i++){
                    if(i+1 <= p.bom){
                        transform.GetChild(i).gameObject.SetActive(true);
                    }else{
                        transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }
        }
        
    }
}
