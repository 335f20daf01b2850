/*
 * Wraps already transformed text into a non-null XsltTransformationResult. The transformation type
 * tells whether that text is HTML or plain text.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt
{
    public interface IXsltTransformationResultGetter
    {
        [NotNull]
        XsltTransformationResult Get(
            XsltTransformationType xsltTransformationType,
            [NotNull] string transformedText);
    }
}
