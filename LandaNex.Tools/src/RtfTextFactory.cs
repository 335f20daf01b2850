/*
 * Builds an RTF document step by step. The constructor writes the header with code page 1251 and a
 * one-color table, and the Append methods add text. GetString closes the outer group once and
 * returns the text. All text is written as Unicode escapes.
 */
using System.Collections.Generic;
using System.Text;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public class RtfTextFactory
    {
        private bool hasCloseTag;
        private readonly StringBuilder sb;

        public RtfTextFactory()
        {
            sb = new StringBuilder();
            var rtfHeader = "{\\rtf1 \\cpg1251 ";
            // Color 1 is the grey that AppendParaGrey selects with \cf1; the empty entry before it
            // is color 0.
            var rtfColors = "{\\colortbl;\\red128\\green128\\blue128;}";
            sb.Append(rtfHeader + rtfColors);
        }

        public void AppendPara(string subTitle, string content)
        {
            sb.Append("{\\b " + ToUnicodeCodes(subTitle) + ": }" + ToUnicodeCodes(content) + "\\par\\par");
        }

        public void AppendParaGrey(string subTitle, string content)
        {
            sb.Append("{{\\cf1");
            AppendPara(subTitle, content);
            sb.Append("}}");
        }

        public void Append(string content)
        {
            sb.Append(ToUnicodeCodes(content));
        }

        public void AppendBold(string content)
        {
            sb.Append(@"{\b " + ToUnicodeCodes(content) + "}");
        }

        public string GetString()
        {
            if (!hasCloseTag)
            {
                sb.Append("}");
                hasCloseTag = true;
            }
            return sb.ToString();
        }

        private static string ToUnicodeCodes(IEnumerable<char> filename)
        {
            var result = new StringBuilder();
            foreach (var c in filename)
            {
                result.Append(@"\u" + (int)c + "?");
            }
            return result.ToString();
        }
    }
}
