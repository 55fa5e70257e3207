// Completes the SimpleJSON that the game carries: the value node.
using System.IO;

namespace SimpleJSON{
/// <summary>
/// A string, number, true, false or null, kept as its text.
/// </summary>
public class JSONData : JSONNode
{
    private string m_Data;
    public JSONData(string aData) { m_Data = aData; }

    public override string Value
    {
        get { return m_Data; }
    }

    public override string ToString()
    {
        return Quote(m_Data);
    }

    /// <summary>
    /// Layout is the Value tag byte, then the text.
    /// </summary>
    public override void Serialize(BinaryWriter aWriter)
    {
        aWriter.Write((byte)JSONBinaryTag.Value);
        aWriter.Write(m_Data);
    }
}
}
