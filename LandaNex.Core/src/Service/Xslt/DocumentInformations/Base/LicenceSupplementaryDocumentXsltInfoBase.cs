/*
 * Base for XSLT descriptions of licence-supplementary documents. It forwards the same three
 * constructor shapes unchanged to DocumentXsltInfoBase, so validation, type matching, content and
 * stylesheet selection all come from there. It adds the ILicenceSupplementaryDocumentXsltInfo
 * interface and requires every concrete subclass to supply a Name.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base
{
    public abstract class LicenceSupplementaryDocumentXsltInfoBase : DocumentXsltInfoBase, ILicenceSupplementaryDocumentXsltInfo
    {
        protected LicenceSupplementaryDocumentXsltInfoBase([CanBeNull] Type dcType, [NotNull] Type documentType,
                                                           [NotNull] string xslt,
                                                           XsltTransformationType xsltTransformationResultType = XsltTransformationType.Html)
            : base(dcType, documentType, xslt, xsltTransformationResultType)
        {
        }

        protected LicenceSupplementaryDocumentXsltInfoBase([CanBeNull] Type dcType, [NotNull] Type[] documentTypes,
                                                           [NotNull] string xslt,
                                                           XsltTransformationType xsltTransformationResultType = XsltTransformationType.Html)
            : base(dcType, documentTypes, xslt, xsltTransformationResultType)
        {
        }

        protected LicenceSupplementaryDocumentXsltInfoBase([CanBeNull] Type dcType, [NotNull] Type[] documentTypes,
                                                           [NotNull] Func<IDocument, string> getXslt,
                                                           XsltTransformationType xsltTransformationResultType = XsltTransformationType.Html)
            : base(dcType, documentTypes, getXslt, xsltTransformationResultType)
        {
        }

        /// <summary>
        /// Each subclass supplies a fixed Name; FnsIonResponseDocumentXsltInfo, for example,
        /// returns "FnsIonResponseDocument".
        /// </summary>
        public abstract string Name { get; }
    }
}
