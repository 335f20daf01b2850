/*
 * Wraps a content fragment in a minimal HTML5 page whose meta tags declare the given encoding's
 * web name, so a viewer decodes the bytes with the encoding used to write them. The content is
 * inserted inside body verbatim, without escaping.
 */
using System;
using System.Text;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Html
{
    public class HtmlContentWrapper : IHtmlContentWrapper
    {
        public string WrapWithHtmlTag(string content, Encoding encoding)
        {
            // Both arguments are required, and null for either throws ArgumentNullException.
            if (content == null)
                throw new ArgumentNullException(nameof(content));
            if (encoding == null) 
                throw new ArgumentNullException(nameof(encoding));
            
            var wrappedContent = new StringBuilder();
            wrappedContent.AppendLine("<!DOCTYPE html>");
            wrappedContent.AppendLine("<html>");
            wrappedContent.AppendLine("\t<head>");
            // Both the http-equiv form and the HTML5 charset form are written. For example,
            // Encoding.UTF8.WebName gives charset=utf-8.
            wrappedContent.AppendLine("\t\t<meta http-equiv=\"Content-Type\" content=\"text/html; charset=" + encoding.WebName + "\">");
            wrappedContent.AppendLine("\t\t<meta charset=\"" + encoding.WebName + "\">");
            
            wrappedContent.AppendLine("\t</head>");
            wrappedContent.AppendLine("\t<body>");
            wrappedContent.AppendLine(content);
            wrappedContent.AppendLine("\t</body>");
            wrappedContent.AppendLine("</html>");
            return wrappedContent.ToString();
        }
    }
}
