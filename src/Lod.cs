/*
 * Counts down requiredHits until the player is freed. A hit is counted after each full second has
 * passed, and on a checkHit whose direction differs from the previous one. The first checkHit
 * always counts while requiredHits is 5. When the timer reaches zero, removeLod is called, and
 * checkHit returns true once the count is zero or less.
 */
using UnityEngine;

public class Lod : MonoBehaviour 
{
    public UIPanel panel;
    public ParticleSystem hit;

    protected Direction lastDir;
    protected float lastTime;
    protected Player currentPl;

    public int requiredHits = 5;

    public void show(Player pl)
    {
        panel.BringIn();
        lastTime = Time.time;
        currentPl = pl;
    }

    private void Update()
    {
        // Any counted hit resets lastTime, so the timer counts one second from the latest hit.
        if (Time.time - lastTime >= 1 && requiredHits > 0)
        {
            lastTime = Time.time;
            hit.Play();
            panel.Dismiss();
            requiredHits -= 1;

            if (requiredHits == 0)
                currentPl.removeLod();
        }
    }

    public bool checkHit(Direction dir)
    {
        if (requiredHits == 5 || dir != lastDir)
        {
            lastTime = Time.time;
            hit.Play();
            panel.Dismiss();
            lastDir = dir;
            requiredHits -= 1;
        }

        if (requiredHits <= 0)
            return true;
        
        return false;
    }
}
