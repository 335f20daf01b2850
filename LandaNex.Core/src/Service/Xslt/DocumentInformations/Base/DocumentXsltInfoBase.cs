/*
 * Describes which documents one XSLT stylesheet applies to and supplies what a transformation
 * needs: stylesheet, content data, optional parameters and output type. Both string constructors
 * wrap the fixed stylesheet in a lambda that ignores the document. All three therefore reach one
 * validating constructor, and GetXslt always goes through a selector. IsSuitableFor matches exact
 * DC and document runtime types, then defers to the overridable HasSuitableProperties hook.
 * Subclasses override that hook and ExtractXsltTransformationParams to narrow matching and add
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base
{
    public abstract class DocumentXsltInfoBase : IDocumentXsltInfo
    {
        protected DocumentXsltInfoBase([CanBeNull] Type dcType, [NotNull] Type documentType,
                                       [NotNull] string xslt,
                                       XsltTransformationType xsltTransformationResultType = XsltTransformationType.Html)
            : this(dcType, new[] {documentType}, _ => xslt, xsltTransformationResultType)
        {
        }

        protected DocumentXsltInfoBase([CanBeNull] Type dcType, [NotNull] Type[] documentTypes,
                                       [NotNull] string xslt,
                                       XsltTransformationType xsltTransformationResultType = XsltTransformationType.Html)
            : this(dcType, documentTypes, _ => xslt, xsltTransformationResultType)
        {
        }

        protected DocumentXsltInfoBase([CanBeNull] Type dcType, [NotNull] Type[] documentTypes,
                                       [NotNull] Func<IDocument, string> getXslt,
                                       XsltTransformationType xsltTransformationResultType = XsltTransformationType.Html)
        {
            // A null dcType is allowed and means any DC is accepted. A non-null type must
            // implement IDC.
            if (dcType != null)
            {
                if (!typeof(IDC).IsAssignableFrom(dcType))
                    throw new ArgumentException(string.Format("'{0}' не является типом ДО", dcType), "dcType");
            }
            if (documentTypes == null)
                throw new ArgumentNullException("documentTypes");
            // An empty list is rejected, since such an instance could never match a document.
            if (documentTypes.Length == 0)
                throw new ArgumentException("Список типов документов для XSLT преобразования пуст", "documentTypes");
            // Validation uses IsAssignableFrom, but IsSuitableFor compares exact runtime types. A
            // base type listed here therefore passes validation yet matches only documents whose
            // runtime type is exactly that type.
            if (documentTypes.Any(type => !typeof(IDocument).IsAssignableFrom(type)))
                throw new ArgumentException("Среди переданных типов документов найден тип, который не является документом", "documentTypes");
            if (getXslt == null)
                throw new ArgumentNullException("getXslt");

            DCType = dcType;
            DocumentTypes = documentTypes;
            this.getXslt = getXslt;
            XsltTransformationResultType = xsltTransformationResultType;
        }

        public bool IsSuitableFor(IDocument document)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            // A document without a DC is reported as an ArgumentNullException named "DC".
            if (document.DC == null)
                throw new ArgumentNullException("DC");

            // Equality is exact, so a DC of a derived type does not match. For example, DCType
            // Fns534ReportDC matches only when document.DC.GetType() is exactly Fns534ReportDC.
            if (DCType == null || DCType == document.DC.GetType())
            {
                if (DocumentTypes.Any(type => type == document.GetType()))
                    return HasSuitableProperties(document);
            }
            return false;
        }

        public virtual IDataWithSize GetData(IDocument document)
        {
            // By default the document's own content data is transformed. This method is virtual so
            // subclasses can supply other input.
            return document.GetContentData();
        }

        public string GetXslt(IDocument document)
        {
            return getXslt(document);
        }

        /// <summary>
        /// Null means no stylesheet parameters. Overrides return a name-to-value map.
        /// </summary>
        public virtual Dictionary<string, object> ExtractXsltTransformationParams(IDocument document)
        {
            return null;
        }

        public Type DCType { get; private set; }

        public Type[] DocumentTypes { get; private set; }

        public XsltTransformationType XsltTransformationResultType { get; private set; }

        /// <summary>
        /// The base accepts every document that passed the type checks.
        /// </summary>
        protected virtual bool HasSuitableProperties(IDocument document)
        {
            return true;
        }

        private readonly Func<IDocument, string> getXslt;
    }
}
