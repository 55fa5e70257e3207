/// <summary>
/// Groups the popup kinds; any but SingleOption makes PopupWindowUI show its cancel button.
/// </summary>
public class PopupWindowContainer
{
    public enum PopupIDs
    {
        SingleOption,
        Buff,
        AdCrab
    }
}
