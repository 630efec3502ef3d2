/// <summary>
/// Indexes GameEngine.specials; Scene sets each Special's type to its index.
/// </summary>
public enum SpecialType
{
    FREEZER, MINE, FLAG, SCANER
}
