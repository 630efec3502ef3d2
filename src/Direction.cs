/// <summary>
/// Cell.showSplash uses it as the splashes index, so the splashes follow this order.
/// </summary>
public enum Direction
{
    LEFT, RIGHT, TOP, BOTTOM
}
