/*
 * Exercises the SimpleJSON node tree: parsing and its failures, lazy creation through missing
 * keys, the array indexing and removal rules, and the text and binary writers.
 */
using System;
using System.IO;
using SimpleJSON;
using Xunit;

public class SimpleJsonTests
{
    [Fact]
    public void ParseBuildsTheNodeTree()
    {
        JSONNode root = JSON.Parse(" { \"list\" : [1, -2.5e3, true, null], \"text\":\"a\\\"b\\\\c\\nd\\u0041\", \"empty\":{} } ");
        JSONArray list = root["list"].AsArray;
        Assert.Equal(4, list.Count);
        Assert.Equal("-2.5e3", list[1].Value);
        Assert.Equal("null", list[3].Value);
        Assert.Equal("a\"b\\c\ndA", root["text"].Value);
        Assert.Equal(0, root["empty"].Count);
        // AsArray on a node that is not an array gives null.
        Assert.Null(root["text"].AsArray);

        // A missing key reads empty; assigning through it adds it to its parent.
        Assert.Equal("", root["missing"]["deeper"].Value);
        root["missing"]["deeper"] = new JSONData("x");
        Assert.Equal("x", root["missing"]["deeper"].Value);

        // Empty input, a missing value, an unclosed array, a partial literal and trailing content
        // each throw.
        foreach (string bad in new[] { "", "{\"a\":}", "[1, 2", "tru", "{\"a\":1} 2" })
            Assert.ThrowsAny<Exception>(() => JSON.Parse(bad));
    }

    [Fact]
    public void AnArrayAppendsOutOfRangeWritesAndAnswersOutOfRangeReadsLazily()
    {
        JSONArray array = new JSONArray();
        // Indexes out of range append, so "a" goes to 0 and "b" to 1. A string key on an array
        // also appends, putting "c" at 2. Index 1 then overwrites "b" with "B", and the lazy write
        // through "key" appends an object at 3, which gives 4 items.
        array[-1] = new JSONData("a");
        array[5] = new JSONData("b");
        array["ignored"] = new JSONData("c");
        array[1] = new JSONData("B");
        array["key"]["inner"] = new JSONData("d");
        Assert.Equal(4, array.Count);
        Assert.Equal("B", array[1].Value);
        Assert.Equal("d", array[3]["inner"].Value);
        // Reads past the end, or by a string key, return lazy creators instead of items.
        Assert.IsType<JSONLazyCreator>(array[4]);
        Assert.IsType<JSONLazyCreator>(array["c"]);

        // Remove(4) is out of range and gives null. Removing "a" at 0 leaves B, c and the object,
        // so array[2] is the object, and removing it leaves 2 items.
        Assert.Null(array.Remove(4));
        Assert.Equal("a", array.Remove(0).Value);
        JSONNode last = array[2];
        Assert.Same(last, array.Remove(last));
        Assert.Equal(2, array.Count);
    }

    [Fact]
    public void AnArrayWritesItsTwoTextFormsAndItsBinaryLayout()
    {
        JSONArray array = (JSONArray)JSON.Parse("[\"w\", \"z\"]");
        Assert.Equal("[ \"w\", \"z\" ]", array.ToString());
        // The given prefix follows each newline, and items get three more spaces of indent.
        Assert.Equal("[ \nP   \"w\", \nP   \"z\"\nP]", array.ToString("P"));

        MemoryStream stream = new MemoryStream();
        array.Serialize(new BinaryWriter(stream));
        // The binary form is the Array tag, then the count as four little-endian bytes, then each
        // item as the Value tag followed by BinaryWriter's length-prefixed string.
        Assert.Equal(new byte[] { (byte)JSONBinaryTag.Array, 2, 0, 0, 0, (byte)JSONBinaryTag.Value, 1, (byte)'w', (byte)JSONBinaryTag.Value, 1, (byte)'z' }, stream.ToArray());
    }
}
