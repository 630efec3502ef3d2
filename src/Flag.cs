/*
 * Marks a flag a player has placed, showing it in that player's colour. The GameEngine keeps the
 * last flag per player, and a respawn starts at the flag's cell. Define 1 is played first and
 * define 0 takes over after 0.367 seconds. Consuming it has no effect, and hide dismisses its
 * panel and destroys it half a second later.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class Flag : Item
{
    protected Cell cell;

    public AnimationDefine[] defines;

    public SkeletonAnimation anim;
    public string[] name = new string[] { "czrwony", "fioletowy", "niebieski", "zielony" };

    public UIPanel pan;

    public void init(int pl, Cell cl)
    {
        // pl picks the colour skin and must be 0 to 3, and defines needs at least two entries.
        for (int a = 0; a < defines.Length; a++)
            defines[a].animSkin = name[pl];

        defines[1].applyTo(anim);

        cell = cl;

        StartCoroutine(scheduledIdle(0.367f));
    }

    private IEnumerator scheduledIdle(float t)
    {
        yield return new WaitForSeconds(t);
        defines[0].applyTo(anim);
    }

    public override void consume(Player pl)
    {
    }

    public Cell getCell()
    {
        return cell;
    }

    public void hide()
    {
        pan.Dismiss();
        Destroy(gameObject, 0.5f);
    }
}
