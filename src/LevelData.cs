/*
 * Turns each ValData entry into a pair of its type and factor, in order, forming the level's
 * weight table.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelData : MonoBehaviour
{
    public KeyValuePair<int, float>[]  weightTable;

    public ValData[] datas;

    public void init()
    {
        weightTable = new KeyValuePair<int, float>[datas.Length];

        for (int a = 0; a < datas.Length; a ++)
        {
            weightTable[a] = new KeyValuePair<int, float>(datas[a].type, datas[a].factor);
        }
    }
}
