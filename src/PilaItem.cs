using UnityEngine;

public class PilaItem : Item 
{
    public Transform initialPos;
    public Transform destPos;

    public GameObject bold;
    public UIPanel szpara;

    public float killTime = 0.2f;
    public override void consume(Player pl)
    {
        bold.SetActive(true);
        LeanTween.move(bold, destPos.position, killTime);

        if (szpara != null)
        {
            szpara.BringIn();
        }
    }

    void OnEnable()
    {
        // The bolt is hidden and put back at its start each time the object is enabled.
        bold.transform.position = initialPos.position;
        bold.SetActive(false);
    }
}
