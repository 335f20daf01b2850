/*
 * Reads a transformation result back out as document content. It yields a non-null sized data
 * block and, separately, the content type that matches it; the content type carries no nullability
 * annotation.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt
{
    public interface IXsltTransformationResultHelper
    {
        [NotNull]
        IDataWithSize GetDocumentContent([NotNull] XsltTransformationResult transformationResult);

        ContentType GetDocumentContentType([NotNull] XsltTransformationResult transformationResult);
    }
}
