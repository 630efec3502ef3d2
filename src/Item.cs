/*
 * Base for cell items, where each subclass decides what consuming does.
 */
using UnityEngine;

public abstract class Item : MonoBehaviour, Consumable 
{
    public abstract void consume(Player pl);
}
