/*
 * Shows or hides a panel by activating or deactivating its object.
 */
using UnityEngine;

public class UIPanel : MonoBehaviour 
{
    public void BringIn()
    {
        gameObject.SetActive(true);
    }

    public void Dismiss()
    {
        gameObject.SetActive(false);
    }
}
