/*
 * Switches on one object from an array filled in the inspector, chosen by index.
 */
using UnityEngine;

public class ObjectsArray : MonoBehaviour 
{
    public GameObject[] array;

    public void activate(int ind)
    {
        array[ind].SetActive(true);
    }
}
