/*
 * Inspector data for one power-up that can be bought: its kind and coin price.
 */
using UnityEngine;

public class Special : MonoBehaviour 
{
    public SpecialType specialType;

    public int price = 30;
}
