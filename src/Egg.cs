/// <summary>
/// Holds the rarity tiers, Common to Epic, in the order CharacterArtLoader steps through.
/// </summary>
public class Egg
{
    public enum Rarity
    {
        Common,
        Rare,
        Epic
    }
}
