/*
 * Drives the select menu, where index 0 is the stage row, -1 the mode row and -2 the start row. Up
 * and down move the cursor with wraparound. Left and right change the start stage, wrapping
 * between 1 and MAXSTAGE, or toggle assist mode. Fire1 on the start row slides the menu away,
 * starts SelectBack.Move and locks menu input. Return toggles full screen and Escape quits at any
 * time.
 */
using UnityEngine;
using System.Collections;

public class SelectGUI : MonoBehaviour
{
    /// <summary>
    /// The cursor row, from 0 to -2. Negated, it gives the child index of that row.
    /// </summary>
    int index;
    /// <summary>
    /// The last axis sign seen on each axis, so myGetAxis reports a press only once.
    /// </summary>
    float lastX,lastY;
    /// <summary>
    /// Cleared once the start is chosen. After that, only the full-screen and quit keys respond.
    /// </summary>
    bool flag = true;
    SoundPlayer se;
    
    void Start()
    {
        // Reset on each load of this scene, so earlier choices are not carried over.
        GameManagerGod.STARTSTAGE = 1;
        GameManagerGod.ASSIST = false;
		BGMPlayer bgm = BGMPlayer.Instance;
        se = SoundPlayer.Instance;
		bgm.playBGM("selectbgm");
    }
    void Update()
    {
        if( Input.GetKeyDown( KeyCode.Return ) )
        {
            GameManagerGod.SetFullScreen();
        }
        if( Input.GetKeyDown( KeyCode.Escape ) )
        {
            Application.Quit();
        }
		
        if( flag == false ) return;
        
        int myVert = myGetAxis("Vertical");
        int myHori = myGetAxis("Horizontal");
        // Down steps index by -1 per press and wraps from -2 back to 0. Up does the reverse,
        // wrapping from 0 to -2.
        if(myVert < 0){
            if(index <= -2){
                index = 0;
            }else{
                index--;
            }
            se.playSE("cursor");
        }else if(myVert > 0){
            if(index >= 0 ){
                index = -2;
            }else{
                index++;
            }
            se.playSE("cursor");
        }
        
        // Called every frame so the highlighted arrows always follow index.
        SetArrow();
        
        switch(index){
            case 0:
                // Left from stage 1 wraps to MAXSTAGE, and right from MAXSTAGE wraps to 1. The
                // sprite index is the stage number minus one, so stage 3 uses sprite 2.
                if(myHori < 0 && GameManagerGod.STARTSTAGE > 1){
                    GameManagerGod.STARTSTAGE--;
                    Set_StageSprite(GameManagerGod.STARTSTAGE - 1);
                    se.playSE("cursor");
                }else if(myHori < 0){
                    GameManagerGod.STARTSTAGE = GameManagerGod.MAXSTAGE;
                    Set_StageSprite(GameManagerGod.MAXSTAGE - 1);
                    se.playSE("cursor");
                }else if(myHori > 0 && GameManagerGod.STARTSTAGE < GameManagerGod.MAXSTAGE){
                    GameManagerGod.STARTSTAGE++;
                    Set_StageSprite(GameManagerGod.STARTSTAGE - 1);
                    se.playSE("cursor");
                }else if(myHori > 0){
                    GameManagerGod.STARTSTAGE = 1;
                    Set_StageSprite(0);
                    se.playSE("cursor");
                }
                break;
            case -1:
                // Either horizontal direction flips assist mode.
                if(myHori != 0){
                    GameManagerGod.ASSIST = !GameManagerGod.ASSIST;
                    Set_ModeSprite();
                    se.playSE("cursor");
                }
                break;
            case -2:
                if (Input.GetButtonDown("Fire1")){
                    // SelectBack.Move is started on the SelectBack component, so that coroutine
                    // runs there. This menu's own Move slides it aside, and clearing flag stops
                    // further menu input.
                    FindObjectOfType<SelectBack>().StartCoroutine("Move");
                    StartCoroutine("Move");
                    flag = false;
                    se.playSE("decide");
                }
                break;
        }
    }
    
    void Set_StageSprite(int i)
    {
        // Sprites in Resources/Sprite/stage are indexed by stage minus one. Child 2 of the stage
        // row shows the chosen one.
        Sprite[] newsprite = Resources.LoadAll<Sprite>("Sprite/stage");
        transform.GetChild(0).GetChild(2).GetComponent<SpriteRenderer>().sprite = newsprite[i];
    }
    
    void Set_ModeSprite()
    {
        // Sprite 1 of Resources/Sprite/mode stands for assist mode and sprite 0 for normal mode.
        Sprite[] newsprite = Resources.LoadAll<Sprite>("Sprite/mode");
        if(GameManagerGod.ASSIST){
            transform.GetChild(1).GetChild(2).GetComponent<SpriteRenderer>().sprite = newsprite[1];
        }else{
            transform.GetChild(1).GetChild(2).GetComponent<SpriteRenderer>().sprite = newsprite[0];
        }
    }
    
    void SetArrow(){
        for(int i=0; i<3; i++){
            // Row i is highlighted when i equals -index. For example, index -2 lights the arrows
            // under child 2.
            if( i == index*-1 ){
                foreach( Transform tr in transform.GetChild(i).GetChild(1) ){
                    tr.GetComponent<SpriteRenderer>().enabled = true;
                }
            }else{
                foreach( Transform tr in transform.GetChild(i).GetChild(1) ){
                    tr.GetComponent<SpriteRenderer>().enabled = false;
                }
            }
        }
    }
    
    /// <summary>
    /// Returns ±1 only on the frame the axis first turns that way, and 0 while it is held.
    /// </summary>
    int myGetAxis( string Axisname )
    {
        if(Axisname == "Vertical"){
            float a = Input.GetAxisRaw("Vertical");
            // Any nonzero raw value counts as a direction, since the comparison is exact.
            if(a == 0){
                lastY = 0;
                return 0;
            }else if(a < 0){
                // lastY is stored only when a press is reported. Going straight from down to up
                // still reports up on that frame.
                if( lastY == -1 ) return 0;
                lastY = -1;
                return -1;
            }else if(a > 0){
                if( lastY == 1 ) return 0;
                lastY = 1;
                return 1;
            }
        }
        if(Axisname == "Horizontal"){
            float a = Input.GetAxisRaw("Horizontal");
            if(a == 0){
                lastX = 0;
                return 0;
            }else if(a < 0){
                if( lastX == -1 ) return 0;
                lastX = -1;
                return -1;
            }else if(a > 0){
                if( lastX == 1 ) return 0;
                lastX = 1;
                return 1;
            }
        }

        // Any axis name other than Vertical or Horizontal returns 0.
        return 0;
    }
    
    IEnumerator Move(){
        // Slides the menu left at 5 units per second for two seconds, then stops it.
        GetComponent<Rigidbody2D>().velocity = Vector2.right * -5;
        yield return new WaitForSeconds(2);
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }
}
