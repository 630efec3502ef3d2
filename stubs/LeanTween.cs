// Stand-in for the LeanTween tweening library: a move puts the object there at once.
using UnityEngine;

public static class LeanTween
{
    public static void move(GameObject gameObject, Vector3 to, float time)
    {
        gameObject.transform.position = to;
    }
}
