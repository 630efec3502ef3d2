/// <summary>
/// Indexes ChildItem.defines.
/// </summary>
public enum ChildState
{
    IDLE, JEDZENIE
}
