/*
 * Normalises printed-form content. Non-HTML content passes through unchanged. HTML content is
 * decoded with PrintedFormConstant.Html.ContentEncoding, wrapped in a full HTML page that declares
 * that encoding, and encoded back with the same encoding. Using one encoding for all three steps
 * keeps the declared charset consistent with the resulting bytes.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.Html;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Data.Converters;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.PrintTasks
{
    public class PrintedFormContentFixer : IPrintedFormContentFixer
    {
        [NotNull] private readonly IDataWithSizeConverter dataWithSizeConverter;
        [NotNull] private readonly IHtmlContentWrapper htmlContentWrapper;

        public PrintedFormContentFixer([NotNull] IDataWithSizeConverter dataWithSizeConverter, [NotNull] IHtmlContentWrapper htmlContentWrapper)
        {
            // Missing dependencies are rejected at construction, so Fix never runs with a null
            // converter or wrapper.
            this.dataWithSizeConverter = dataWithSizeConverter ?? throw new ArgumentNullException(nameof(dataWithSizeConverter));
            this.htmlContentWrapper = htmlContentWrapper ?? throw new ArgumentNullException(nameof(htmlContentWrapper));
        }

        public IDataWithSize Fix(IDataWithSize content, ContentType contentType)
        {
            if (content == null)
                throw new ArgumentNullException(nameof(content));
            // The same object is returned for non-HTML content, not a copy.
            if (contentType != ContentType.Html) 
                return content;
            var dataEncoding = PrintedFormConstant.Html.ContentEncoding;
            string stringContent = dataWithSizeConverter.ToString(content, dataEncoding);
            // The wrapper inserts the decoded text inside body, so the result is always a full
            // page, even when the input already was one.
            var htmlContent = htmlContentWrapper.WrapWithHtmlTag(stringContent, dataEncoding);
            return dataWithSizeConverter.ToDataWithSize(htmlContent, dataEncoding);
        }
    }
}
