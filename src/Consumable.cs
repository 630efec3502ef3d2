/// <summary>
/// Anything a player sets off by entering it.
/// </summary>
public interface Consumable
{
    void consume(Player pl);
}
