/*
 * Represents one maze square. init stores the owning row and picks a content prefab by type index,
 * then parents it at the cell's origin and gives it the cell. Entry checks and consumption are
 * handed to that content. The kill and end-door checks read the content's type code, and neighbour
 * lookups go through the row. The cross panel is shown and then hidden one second later by a
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Cell : MonoBehaviour, Consumable
{
    protected Row row;
    protected CellContent content;
    public GameObject[] contentPrefabs;

    public Transform defaultPlayerPosition;

    public Transform[] playerPositions;

    protected List<Player> currentPlayers;

    public ObjectsArray[] splashes;

    public UIPanel crossPanel;

    /// <summary>
    /// type must be a valid index into contentPrefabs; the spawned content must carry a CellContent
    /// component, or content stays null and the later delegating calls fail.
    /// </summary>
    public void init(Row rw, int type)
    {
        row = rw;
        currentPlayers = new List<Player>();

        GameObject cnt = Instantiate(contentPrefabs[type]);
        cnt.transform.parent = this.transform;
        cnt.transform.localPosition = Vector3.zero;
        content = cnt.GetComponent<CellContent>();
        content.init(this);
    }
    public bool isKiller()
    {
        return content.type == 1;
    }

    public void showCross()
    {
        crossPanel.BringIn();
        StartCoroutine(scheduledHideCross(1f));
    }

    private IEnumerator scheduledHideCross(float time)
    {
        yield return new WaitForSeconds(time);

        crossPanel.Dismiss();
    }

    public bool isEndDoor()
    {
        return content.type == 3;
    }

    public bool canEnter(Player pl)
    {
        return content.canEnter(pl);
    }

    public void showSplash(int playerIndex, Direction dir)
    {
        // The direction's integer value selects the splash group, and playerIndex then picks which
        // object in that group is switched on.
        splashes[(int)dir].activate(playerIndex);
    }

    public void handleLeft(Player pl)
    {

    }

    public void consume(Player pl)
    {
        content.consume(pl);
    }

    public Cell getNeigbour(Direction dir)
    {
        return row.getCellNeigbour(this, dir);
    }
}
