using UnityEngine;

public class Mina : Item 
{
    public UIPanel panel;
    public ParticleSystem explosion;

    protected Player spawner;
    protected float spawnTime;

    protected bool destroyed = false;
    public void setSpawnedBy(Player pl)
    {
        spawner = pl;
        spawnTime = Time.time;
    }

    public bool shouldKill(Player pl)
    {
        // The mine kills only while not destroyed: anyone once 0.3 seconds have passed since
        // spawning, before that only others, which spares the one who placed it.
        return ! destroyed && (Time.time - spawnTime > 0.3f || pl != spawner);
    }

    public override void consume(Player pl)
    {
        //explode
        if (shouldKill(pl))
        {
            destroyed = true;
            explosion.gameObject.SetActive(true);
            // The explosion is moved out of the mine so the effect is not tied to the mine's
            // deferred Destroy.
            explosion.transform.parent = this.transform.parent;
            panel.Dismiss();
            explosion.Play();
            Destroy(this.gameObject, 1f);
            pl.handleDied(true);
            pl.playEffect(PlayerEffect.BOMB);
        }
    }
}
