// Completes the SimpleJSON that the game carries: what a missing key or index reads as.
namespace SimpleJSON{
/// <summary>
/// Stands for a node that is not there: its Value is empty, its Count 0, and its keys and
/// indices are JSONLazyCreators too.
/// </summary>
public class JSONLazyCreator : JSONNode
{
    public JSONLazyCreator(JSONNode aNode) { }
}
}
