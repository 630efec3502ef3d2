/*
 * Animated item that reacts to being eaten. It tints its animation with the eating player's skin,
 * reports the win to that player and returns to idle later. The player index selects one of four
 * skin names, so it must be 0 to 3.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;

public class ChildItem : Item
{
    //zmiany animacji
    public AnimationDefine[] defines;
    public SkeletonAnimation anim;

    public Transform destPos;


    protected string[] skins = new string[] { "plama_cz", "plama_fiol", "plama_nieb", "plama_ziel"};
    /// <summary>
    /// The skin is written into the define for this state before it is applied, so each state keeps
    /// the last player's skin.
    /// </summary>
    public void applyState(ChildState st, int player)
    {
        defines[(int)st].animSkin = skins[player];
        defines[(int)st].applyTo(anim);
    }

    protected int lastPlayer;
    protected float lastEatTime;
    public override void consume(Player pl)
    {
        //ukryj bialke, pokaz plame.
        Debug.Log("Consuming !" + pl.playerIndex + " " + Time.time);
        pl.handleWon(this);
        applyState(ChildState.JEDZENIE, pl.playerIndex);
        lastPlayer = pl.playerIndex;
        lastEatTime = Time.time;

        //zaplanuj zmiane na idle
        StartCoroutine(scheduledPlayIdle(3));
    }

    private IEnumerator scheduledPlayIdle(float time)
    {
        yield return new WaitForSeconds(time);

        // Idle is shown only if no later eat has happened. For example, eats at t=0 and t=1 start
        // two waits: at t=3 only 2 seconds have passed since the last eat, which is not more than
        // 2, so it is skipped; at t=4 idle is applied.
        if (Time.time - lastEatTime > 2)
            applyState(ChildState.IDLE, lastPlayer);
    }
}
