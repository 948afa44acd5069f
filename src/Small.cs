/*
 * An enemy that, once its hp drops to zero or below, plays an explosion sound, spawns a small
 * explosion effect and destroys itself. Player bullets subtract their power from hp, and the
 * player laser sets hp to zero.
 */
using UnityEngine;

public class Small : Enemy
{
    protected SoundPlayer se;
	protected Pool_effect pool_effect;

    protected void Start ()
    {
        // Enemy's setup runs first, then the effect pool and sound player are fetched.
        base.Start ();
		
		pool_effect = Pool_effect.Instance;
        se = SoundPlayer.Instance;
    }

    protected void Update ()
    {
        if(hp <= 0f){
            se.playSE("smallexplosion");
            pool_effect.Get_expsmall(transform);
            Destroy(gameObject);
        }
    }
    
    public void OnTriggerEnter2D(Collider2D c){
        string layerName = LayerMask.LayerToName(c.gameObject.layer);
        
        if(layerName == "PlayerBullet"){
            hp -= c.gameObject.GetComponent<PlayerBullet>().power;
        }
        if(layerName == "PlayerLaser"){
            hp = 0;
        }
    }
}
