/*
 * Checks that XslTransformer.TryTransform applies a compiled stylesheet to in-memory XML and
 * returns its text output, and that it returns null instead of throwing when the stylesheet does
 * not compile.
 */
using System.Text;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using Xunit;

namespace LandaNex.Tools.Tests
{
    public class XslTransformerTests
    {
        [Fact]
        public void TryTransformGivesTheTextOrNullForAStylesheetThatDoesNotCompile()
        {
            var xml = new MemoryData(Encoding.UTF8.GetBytes("<report><name>НДС</name></report>"));
            // {0} is the only format item, so both calls below share one stylesheet frame and
            // differ only in the select expression; the second has an unbalanced parenthesis.
            const string stylesheet = "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:output method=\"text\"/>" +
                                      "<xsl:template match=\"/\">{0}</xsl:template></xsl:stylesheet>";
            var transformer = new XslTransformer();

            Assert.Equal("НДС", transformer.TryTransform(xml, string.Format(stylesheet, "<xsl:value-of select=\"report/name\"/>")));
            Assert.Null(transformer.TryTransform(xml, string.Format(stylesheet, "<xsl:value-of select=\"report/name(\"/>")));
        }
    }
}
