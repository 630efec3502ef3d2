/*
 * Builds every level's weight table. init must run before getLevel, and an out-of-range index
 * throws.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelsData : MonoBehaviour 
{
    public LevelData[] levels;

    public void init ()
    {
        for (int index = 0; index < levels.Length; index++)
        {
            levels[index].init();
        }    
	}
	
	public KeyValuePair<int, float>[] getLevel(int curLev)
    {
        return levels[curLev].weightTable;
    }
}
