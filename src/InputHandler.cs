/*
 * Holds one player's four key names and asks Input whether each was pressed this frame
 * (GetKeyDown) or is held (GetKey); only left and right have hold checks.
 */
using UnityEngine;

/// <summary>
/// One player's key names, polled by GameEngine.handleInput.
/// </summary>
public class InputHandler : MonoBehaviour 
{
    public string left;
    public string right;
    public string up;
    public string down;

    public bool leftPressed()
    {
        return Input.GetKeyDown(left);
    }

    public bool rightPressed()
    {
        return Input.GetKeyDown(right);
    }

    public bool upPressed()
    {
        return Input.GetKeyDown(up);
    }

    public bool downPressed()
    {
        return Input.GetKeyDown(down);
    }

    public bool leftHold()
    {
        return Input.GetKey(left);
    }

    public bool rightHold()
    {
        return Input.GetKey(right);
    }
}
