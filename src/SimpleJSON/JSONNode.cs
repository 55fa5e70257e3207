// Completes the SimpleJSON that the game carries: the base of its nodes.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SimpleJSON{
/// <summary>
/// A node with no children: Count is 0, Value is empty, and any key or index reads as a
/// JSONLazyCreator.
/// </summary>
public class JSONNode
{
    public virtual JSONNode this[int aIndex] { get { return new JSONLazyCreator(this); } set { } }
    public virtual JSONNode this[string aKey] { get { return new JSONLazyCreator(this); } set { } }
    public virtual string Value { get { return string.Empty; } }
    public virtual int Count { get { return 0; } }

    public virtual void Add(string aKey, JSONNode aItem) { }
    public virtual JSONNode Remove(int aIndex) { return null; }
    public virtual JSONNode Remove(JSONNode aNode) { return aNode; }

    public virtual IEnumerable<JSONNode> Children
    {
        get { yield break; }
    }

    public override string ToString() { return string.Empty; }
    public virtual string ToString(string aPrefix) { return ToString(); }
    public virtual string ToJSON(int prefix) { return ToString(); }
    public virtual void Serialize(BinaryWriter aWriter) { }

    /// <summary>
    /// The text quoted, with the characters that JSON escapes escaped.
    /// </summary>
    public static string Quote(string aText)
    {
        StringBuilder result = new StringBuilder("\"");
        foreach (char c in aText)
        {
            switch (c)
            {
                case '\\': result.Append("\\\\"); break;
                case '\"': result.Append("\\\""); break;
                case '\n': result.Append("\\n"); break;
                case '\r': result.Append("\\r"); break;
                case '\t': result.Append("\\t"); break;
                case '\b': result.Append("\\b"); break;
                case '\f': result.Append("\\f"); break;
                default: result.Append(c); break;
            }
        }
        return result.Append('\"').ToString();
    }
}
}
