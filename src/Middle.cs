/*
 * Each frame checks hp; at zero or below it spawns the pooled explosion effect, plays its sound
 * and destroys this enemy.
 */
using UnityEngine;

public class Middle : Enemy {
    protected SoundPlayer se;
    protected Pool_effect pool_effect;
	protected void Start () {
        base.Start();
        pool_effect = Pool_effect.Instance;
        se = SoundPlayer.Instance;
    }
	protected void Update () {
        if(hp <= 0)
        {
            pool_effect.Get_expmiddle(transform);
            se.playSE("middleexplosion");
            Destroy(this.gameObject);
        }
	}
}
