/// <summary>
/// Gives the text to show for a string of the code. Those strings are the game's shipped Chinese
/// text, and no other language ships, so each one is shown as it is.
/// </summary>
public class LocManager
{
    public enum Categories
    {
        Menu
    }

    public static readonly LocManager Instance = new LocManager();

    public string Get(Categories category, string text)
    {
        return text;
    }
}
