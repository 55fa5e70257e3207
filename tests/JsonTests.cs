/*
 * Tests SimpleJSON parsing, printing, binary output and array editing, plus the cached ad config
 * on an offline start. Parse throws FormatException with a description of the error for malformed
 * text.
 */
using SimpleJSON;
using UnityEngine;
using Xunit;

public class JsonTests : GameTest
{
    [Fact]
    public void JsonParsesSettingsAndArraysPrintAndSerialiseWhole()
    {
        var node = JSON.Parse("{\"a\": [1, \"x\\\"y\\u0041\\n\\/\", true, null, {\"k\": [\"v\"]}], \"b\": {}}");
        var array = (JSONArray)node["a"];
        Assert.Equal((5, "x\"yA\n/", "v"), (array.Count, array[1].Value, array[4]["k"][0].Value));
        // All three printed forms parse back to the same text.
        foreach (var text in new[] { array.ToString(), array.ToString("  "), array.ToJSON(0) })
            Assert.Equal(array.ToString(), JSON.Parse(text).ToString());
        var bytes = new MemoryStream();
        array.Serialize(new BinaryWriter(bytes));
        // A tag, then a 5 written as a four-byte little-endian count, then each value as a tag and
        // a length-prefixed string.
        Assert.Equal(new byte[] { (byte)JSONBinaryTag.Array, 5, 0, 0, 0, (byte)JSONBinaryTag.Value, 1, (byte)'1' }, bytes.ToArray().Take(8));
        Assert.Equal(43, bytes.Length);
    }

    [Fact]
    public void ArraysReadOutOfRangeAsEmptyAndAppendWhatIsWrittenThere()
    {
        var array = (JSONArray)JSON.Parse("[\"a\", \"b\"]");
        // Reads out of range, or by key on an array, give empty nodes and do not throw.
        Assert.Equal(("", 0, ""), (array[2].Value, array[-1].Count, array["key"]["deeper"].Value));
        // Writes past the end, by key, or through Add with a name all append; index 0 is in range
        // and replaces.
        array[5] = new JSONData("c");
        array["key"] = new JSONData("d");
        array.Add("ignored", new JSONData("e"));
        array[0] = new JSONData("z");
        Assert.Equal("[ \"z\", \"b\", \"c\", \"d\", \"e\" ]", array.ToString());
        // Removing an index out of range gives null; a node that is not in the array is returned
        // unchanged.
        Assert.Null(array.Remove(9));
        Assert.Equal("b", array.Remove(1).Value);
        var kept = new JSONData("not in it");
        Assert.Same(kept, array.Remove(kept));
        Assert.Equal(new[] { "z", "c", "d", "e" }, array.Children.Select(n => n.Value));
    }

    [Fact]
    public void MalformedJsonThrowsSayingWhatIsWrong()
    {
        Assert.Contains("unclosed '['", Assert.Throws<FormatException>(() => JSON.Parse("[1, 2")).Message);
        Assert.Contains("unclosed string", Assert.Throws<FormatException>(() => JSON.Parse("{\"a\": \"b}")).Message);
        Assert.Contains("unexpected 'nope'", Assert.Throws<FormatException>(() => JSON.Parse("[nope]")).Message);
        Assert.Contains("':' expected", Assert.Throws<FormatException>(() => JSON.Parse("{\"a\" 1}")).Message);
    }

    [Fact]
    public void VersionLabelNamesTheBuildAndItsCachedAdConfig()
    {
        // Even offline, the start caches an ad config under the version key.
        Start(false);
        Assert.Equal(CurrentBundleVersion.Version, Application.version);
        Assert.True(PlayerPrefs.HasKey("adconfig" + CurrentBundleVersion.Version));
    }
}
