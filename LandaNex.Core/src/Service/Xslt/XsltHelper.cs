/*
 * Turns raw XSLT output into stored content. XsltTransformationResultGetter shapes the text by
 * result type, and XsltTransformationResultHelper converts a result into bytes and a content type.
 * Both rely on XsltHelper.EncodingForSaving, so the charset declared in a wrapped page matches the
 * encoding of the bytes written.
 */
using System.Text;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt
{
    public static class XsltHelper
    {
        /// <summary>
        /// Wraps the fragment in a minimal HTML5 page with tab-indented tags, placing the text
        /// unchanged and unescaped between the body tags. The head declares the saving encoding
        /// twice, once through http-equiv and once through meta charset.
        /// </summary>
        [System.Obsolete("ponkin. Use IHtmlContentWrapper")]
        public static string WrapToHtml(string text)
        {
            var sb = new StringBuilder();
            sb.AppendLine(@"<!DOCTYPE html>");
            sb.AppendLine(@"<html>");
            sb.AppendLine("\t" + @"<head>");
            sb.AppendLine("\t\t" + @"<meta http-equiv=""Content-Type"" content=""text/html; charset=" + EncodingForSaving.WebName + @""">");
            sb.AppendLine("\t\t" + @"<meta charset=""" + EncodingForSaving.WebName + @""">");
            sb.AppendLine("\t" + @"</head>");
            sb.AppendLine("\t" + @"<body>");
            sb.AppendLine(text);
            sb.AppendLine("\t" + @"</body>");
            sb.AppendLine(@"</html>");
            return sb.ToString();
        }

        [System.Obsolete("ponkin. Inline")]
        public static System.Text.Encoding EncodingForSaving => XsltConstant.TransformationResult.ContentEncoding;
    }

    public class XsltTransformationResultGetter : IXsltTransformationResultGetter
    {
        public XsltTransformationResult Get(XsltTransformationType xsltTransformationType, string transformedText)
        {
            // Null or whitespace text throws ArgumentException, so callers such as
            // DocumentXsltSmartTransformer check for blank output first.
            if (string.IsNullOrWhiteSpace(transformedText))
                throw new System.ArgumentException("Transformed text can not be null or whitespace", nameof(transformedText));
            return new XsltTransformationResult(xsltTransformationType, GetContent(xsltTransformationType, transformedText));
        }

        /// <summary>
        /// Html output is wrapped into a full page, Text output goes through HtmlDecode, and any
        /// other type is passed through unchanged.
        /// </summary>
        private string GetContent(XsltTransformationType xsltTransformationType, string transformedText)
        {
            switch (xsltTransformationType)
            {
                case XsltTransformationType.Html:
                    return XsltHelper.WrapToHtml(transformedText);
                case XsltTransformationType.Text:
                    return transformedText.HtmlDecode();
                default:
                    return transformedText;
            }
        }
    }

    public class XsltTransformationResultHelper : IXsltTransformationResultHelper
    {
        /// <summary>
        /// Encodes the content with the same encoding that WrapToHtml names in its charset
        /// declarations.
        /// </summary>
        public IDataWithSize GetDocumentContent(XsltTransformationResult transformationResult)
        {
            return new MemoryData(XsltHelper.EncodingForSaving.GetBytes(transformationResult.Content));
        }

        /// <summary>
        /// Unlike GetContent, which passes unknown types through, this throws
        /// ArgumentOutOfRangeException for any type other than Html or Text.
        /// </summary>
        public ContentType GetDocumentContentType(XsltTransformationResult transformationResult)
        {
            switch (transformationResult.Type)
            {
                case XsltTransformationType.Html:
                    return ContentType.Html;
                case XsltTransformationType.Text:
                    return ContentType.PlainUTF8;
                default:
                    throw new System.ArgumentOutOfRangeException($"Неизвестное значение {nameof(XsltTransformationType)}: {transformationResult.Type}");
            }
        }
    }

    public class XsltTransformationResult
    {
        public XsltTransformationResult(XsltTransformationType type, string content)
        {
            Type = type;
            Content = content;
        }

        public XsltTransformationType Type { get; set; }
        public string Content { get; set; }
    }
}
