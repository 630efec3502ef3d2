using UnityEngine;

/// <summary>
/// Turns the keys down this frame into OnKeyDown(player, key) events.
/// </summary>
public class InputManager : MonoBehaviour 
{
    public delegate void KeyDown(int player, MovementKey key);

    public static event KeyDown OnKeyDown;

    /// <summary>
    /// Eight keys per player, in MovementKey order.
    /// </summary>
    public string[] keys = { "adws1234", "fhtg5678", "jlik90uo", "bmynzxcv" };

    private void Awake()
    {
        // A new scene must not reach the listeners of the old one.
        OnKeyDown = null;
    }

    private void Update()
    {
        for (int pl = 0; pl < keys.Length; pl++)
        {
            for (int k = 0; k < keys[pl].Length; k++)
            {
                if (Input.GetKeyDown(keys[pl][k].ToString()) && OnKeyDown != null)
                    OnKeyDown(pl, (MovementKey)k);
            }
        }
    }
}
