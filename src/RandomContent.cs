using UnityEngine;

/// <summary>
/// Content that shows one of its variants, picked at random.
/// </summary>
public class RandomContent : CellContent 
{
    public GameObject[] variants;

    public override void init(Cell cl)
    {
        base.init(cl);
        variants[Random.Range(0, variants.Length)].SetActive(true);
    }
}
