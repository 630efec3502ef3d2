/*
 * Content that passes consume on to each of its items, in array order.
 */
using UnityEngine;

public class ItemedContent : RandomContent 
{
    public Item[] items;

    public override void consume(Player pl)
    {
        foreach(Item item in items)
            item.consume(pl);
    }
}
