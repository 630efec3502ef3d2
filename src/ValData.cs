/// <summary>
/// One maze value and its weight in a level.
/// </summary>
[System.Serializable]
public class ValData
{
    public int type;
    public float factor;
}
