// Completes the SimpleJSON that the game carries: the object node.
using System.Collections.Generic;
using System.IO;

namespace SimpleJSON{
/// <summary>
/// Keys to nodes, in the order added; adding a key again replaces its node.
/// </summary>
public class JSONClass : JSONNode
{
    /// <summary>
    /// A list of pairs rather than a dictionary keeps the keys in the order they were added; each
    /// lookup is a linear search.
    /// </summary>
    private List<KeyValuePair<string, JSONNode>> m_Dict = new List<KeyValuePair<string, JSONNode>>();

    public override JSONNode this[string aKey]
    {
        get
        {
            int i = m_Dict.FindIndex(p => p.Key == aKey);
            if (i < 0)
                return new JSONLazyCreator(this);
            return m_Dict[i].Value;
        }
        // Goes through Add, so setting a key that exists replaces it in place.
        set { Add(aKey, value); }
    }

    public override int Count
    {
        get { return m_Dict.Count; }
    }

    public override void Add(string aKey, JSONNode aItem)
    {
        int i = m_Dict.FindIndex(p => p.Key == aKey);
        // Adding a, b, then a again leaves the order a, b, with a holding the new node.
        if (i < 0)
            m_Dict.Add(new KeyValuePair<string, JSONNode>(aKey, aItem));
        else
            m_Dict[i] = new KeyValuePair<string, JSONNode>(aKey, aItem);
    }

    public override string ToString()
    {
        string tmp = "{ ";
        foreach (KeyValuePair<string, JSONNode> N in m_Dict)
        {
            // The check skips the comma before the first entry, while tmp is still just "{ ".
            if (tmp.Length > 2)
                tmp += ", ";
            tmp += Quote(N.Key) + " : " + N.Value.ToString();
        }
        tmp += " }";
        return tmp;
    }

    public override string ToString(string aPrefix)
    {
        string tmp = "{ ";
        foreach (KeyValuePair<string, JSONNode> N in m_Dict)
        {
            if (tmp.Length > 3)
                tmp += ", ";
            tmp += "\n" + aPrefix + "   ";
            tmp += Quote(N.Key) + " : " + N.Value.ToString(aPrefix + "   ");
        }
        tmp += "\n" + aPrefix + "}";
        return tmp;
    }

    public override string ToJSON(int prefix)
    {
        // Prefix 0 indents each entry by two spaces, prefix 1 by four.
        string indent = new string(' ', (prefix + 1) * 2);
        string tmp = "{ ";
        foreach (KeyValuePair<string, JSONNode> N in m_Dict)
        {
            if (tmp.Length > 3)
                tmp += ", ";
            tmp += "\n" + indent;
            tmp += Quote(N.Key) + " : " + N.Value.ToJSON(prefix + 1);
        }
        tmp += "\n" + indent + "}";
        return tmp;
    }

    /// <summary>
    /// Layout is the Class tag byte, then the count as a 4-byte int, then each key and its node.
    /// </summary>
    public override void Serialize(BinaryWriter aWriter)
    {
        aWriter.Write((byte)JSONBinaryTag.Class);
        aWriter.Write(m_Dict.Count);
        foreach (KeyValuePair<string, JSONNode> N in m_Dict)
        {
            // BinaryWriter writes the key with its length first; then the node writes its own tag
            // and data.
            aWriter.Write(N.Key);
            N.Value.Serialize(aWriter);
        }
    }
}
}
