/*
 * Round-trips LyParam through its text form. Setters record key=value pairs, toString joins them
 * with '&', and the string constructor parses the text back for the getters. The cases cover plain
 * values, backslash escaping, string lists and lists of nested params.
 */
using System.Collections.Generic;
using Xunit;

// The SDK's parameter strings: what one LyParam writes, another reads back.
public class LyParamTests
{
    [Fact]
    public void PlainPairsRoundTrip()
    {
        var p = new LyParam();
        p.setString("user_name", "hole");
        p.setInt("rank_id", 7);
        var back = new LyParam(p.toString());
        Assert.Equal("user_name=hole&rank_id=7", p.toString());
        Assert.Equal("hole", back.getString("user_name"));
        Assert.Equal(7, back.getInt("rank_id"));
        // A missing key gives the default passed in for ints and an empty string for strings.
        Assert.Equal(3, back.getInt("missing", 3));
        Assert.Equal(string.Empty, back.getString("missing"));
    }

    [Fact]
    public void SpecialCharactersAreEscapedAndRestored()
    {
        var p = new LyParam();
        p.setString("a&b", "x=1,[y]\\z");
        p.setString("next", "ok");
        string text = p.toString();
        // Each of & = , [ ] and \ gets a backslash before it, in keys as well as values. A raw '&'
        // would otherwise split the pair.
        Assert.Equal("a\\&b=x\\=1\\,\\[y\\]\\\\z&next=ok", text);
        var back = new LyParam(text);
        Assert.Equal("x=1,[y]\\z", back.getString("a&b"));
        Assert.Equal("ok", back.getString("next"));
    }

    [Fact]
    public void StringArraysRoundTrip()
    {
        var p = new LyParam();
        p.setArray("names", new List<string> { "a", "b,c", "d]" });
        p.setString("tail", "t");
        var back = new LyParam(p.toString());
        Assert.Equal(new List<string> { "a", "b,c", "d]" }, back.getArray("names"));
        Assert.Equal("t", back.getString("tail"));
        // "[]" reads as an empty list, not as one empty string.
        Assert.Empty(new LyParam("names=[]").getArray("names"));
    }

    [Fact]
    public void ArraysOfParamsRoundTrip()
    {
        var first = new LyParam();
        first.setString("user_name", "one");
        first.setInt("score", 10);
        var second = new LyParam();
        second.setString("user_name", "two");
        var p = new LyParam();
        p.setArrayLyParam("rank", new List<LyParam> { first, second });
        // Nested params keep their order and their own typed values.
        List<LyParam> back = new LyParam(p.toString()).getArrayLyParam("rank");
        Assert.Equal(2, back.Count);
        Assert.Equal("one", back[0].getString("user_name"));
        Assert.Equal(10, back[0].getInt("score"));
        Assert.Equal("two", back[1].getString("user_name"));
    }
}
