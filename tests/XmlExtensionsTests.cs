/*
 * Pins down how the XElement read helpers turn child element text into typed values. It also fixes
 * which fallback each helper returns for missing, empty, null or unparsable input, and shows that
 * namespaces can be stripped. The shared Reply fixture holds one child for each case.
 */
using System.Globalization;
using System.Xml.Linq;
using lanviNix.Webservice.Tools;

namespace lanviNix.Webservice.Tests;

public class XmlExtensionsTests
{
    /// <summary>
    /// Children: a non-boolean, a padded upper-case boolean, a decimal, a value past Int32.MaxValue
    /// (3000000000 &gt; 2147483647), an integer, a dot decimal, a comma decimal and an empty
    /// element.
    /// </summary>
    static readonly XElement Reply = XElement.Parse(
        "<r><Bad>yes</Bad><Flag> TRUE </Flag><Half>2.5</Half><Big>3000000000</Big><Int>42</Int><Double>1.5</Double><Comma>1,5</Comma><Empty/></r>");

    [Fact]
    public void BooleansFallBackOnBadOrMissingValues()
    {
        // The fallback is itself a string parsed as a boolean; a bad value uses it, and an
        // unparsable fallback such as "yes" throws FormatException.
        Assert.True(Reply.GetBoolean("Bad", "true"));
        Assert.False(Reply.GetBoolean("Bad"));
        // Surrounding spaces and upper case still parse.
        Assert.True(Reply.GetBoolean("Flag"));
        Assert.True(Reply.GetBoolean("Missing", "true"));
        Assert.Throws<FormatException>(() => Reply.GetBoolean("Bad", "yes"));
    }

    [Fact]
    public void IntegersFallBackOnDecimalsOverflowAndEmptyValues()
    {
        Assert.Equal(42, Reply.GetInt("Int", 7));
        // 2.5 is not an integer and 3000000000 overflows Int32, so both give the default 7, as
        // does a null element.
        Assert.Equal(7, Reply.GetInt("Half", 7));
        Assert.Equal(7, Reply.GetInt("Big", 7));
        Assert.Equal(7, Reply.GetInt("Empty", 7));
        Assert.Equal(7, ((XElement)null!).GetInt("Int", 7));
    }

    [Fact]
    public void DoublesAreReadInvariantWhateverTheCulture()
    {
        var culture = CultureInfo.CurrentCulture;
        // Under nl-NL the comma is the decimal separator, yet reads still use the invariant dot,
        // so "1,5" falls back to 0.25.
        CultureInfo.CurrentCulture = new CultureInfo("nl-NL");
        try
        {
            Assert.Equal(1.5, Reply.GetDouble("Double"));
            Assert.Equal(0.25, Reply.GetDouble("Comma", 0.25));
            Assert.Equal(0.25, Reply.GetDouble("Empty", 0.25));
            Assert.Equal(0.25, Reply.GetDouble("Missing", 0.25));
        }
        finally
        {
            // Restored so later tests on this thread keep their culture.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void StringsAndElementsTellMissingFromEmpty()
    {
        // An empty element yields "" rather than the fallback; a missing child or a null parent
        // yields the fallback.
        Assert.Equal("", Reply.GetString("Empty", "fallback"));
        Assert.Equal("fallback", Reply.GetString("Missing", "fallback"));
        Assert.Equal("fallback", ((XElement)null!).GetString("Int", "fallback"));
        // GetElement on a missing child can be chained further without throwing.
        Assert.Equal("fallback", Reply.GetElement("Missing").GetElement("Deeper").GetString("Int", "fallback"));
        // TryGetValue reports true with "" for a missing child, and false for a null element.
        Assert.True(Reply.TryGetValue("Missing", out var value));
        Assert.Equal("", value);
        Assert.False(((XElement)null!).TryGetValue("Int", out _));
    }

    [Fact]
    public void WithoutNameSpacesKeepsOnlyLocalNames()
    {
        var x = XElement.Parse("<a:Reply xmlns:a='urn:a' xmlns:b='urn:b' b:At='1'><b:Item>v</b:Item>text</a:Reply>").WithoutNameSpaces();

        Assert.Equal("<Reply At=\"1\"><Item>v</Item>text</Reply>", x.ToString(SaveOptions.DisableFormatting));
        // A null element gives back an element named "null" instead of null.
        Assert.Equal("null", ((XElement)null!).WithoutNameSpaces().Name.LocalName);
    }
}
