/*
 * Base content behaviour: entry is allowed for type codes 0, 1, 3 and 4, and consuming does
 * nothing unless overridden.
 */
using UnityEngine;

public class CellContent : MonoBehaviour, Consumable
{
    public int type;

    protected Cell cell;

    public virtual void init(Cell cl)
    {
        cell = cl;
    }

    public virtual void consume(Player pl)
    {

    }

    public virtual bool canEnter(Player pl)
    {
        return type == 0 || type == 1 || type == 3 || type == 4;
    }
}
