/*
 * Base for built-in XSLT descriptions that adds no behaviour of its own. Its three constructor
 * shapes take one document type with a fixed stylesheet, several types with a fixed stylesheet, or
 * several types with a per-document stylesheet selector. Each is passed unchanged to
 * DocumentXsltInfoBase, which does all validation and matching. Its one addition is the
 * IBuiltInDocumentXsltInfo interface.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base
{
    public abstract class BuiltInDocumentXsltInfoBase : DocumentXsltInfoBase, IBuiltInDocumentXsltInfo
    {
        /// <summary>
        /// When the result type is omitted it defaults to Html, as in every overload here.
        /// </summary>
        protected BuiltInDocumentXsltInfoBase([CanBeNull] Type dcType, [NotNull] Type documentType,
                                              [NotNull] string xslt,
                                              XsltTransformationType xsltTransformationResultType = XsltTransformationType.Html)
            : base(dcType, documentType, xslt, xsltTransformationResultType)
        {
        }

        protected BuiltInDocumentXsltInfoBase([CanBeNull] Type dcType, [NotNull] Type[] documentTypes,
                                              [NotNull] string xslt,
                                              XsltTransformationType xsltTransformationResultType = XsltTransformationType.Html)
            : base(dcType, documentTypes, xslt, xsltTransformationResultType)
        {
        }

        /// <summary>
        /// With the selector variant the stylesheet can differ per document, because the base calls
        /// the selector on each GetXslt call.
        /// </summary>
        protected BuiltInDocumentXsltInfoBase([CanBeNull] Type dcType, [NotNull] Type[] documentTypes,
                                              [NotNull] Func<IDocument, string> getXslt,
                                              XsltTransformationType xsltTransformationResultType = XsltTransformationType.Html)
            : base(dcType, documentTypes, getXslt, xsltTransformationResultType)
        {
        }
    }
}
