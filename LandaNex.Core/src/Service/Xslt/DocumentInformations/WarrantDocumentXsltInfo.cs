/*
 * Renders a WarrantDocument as HTML with a stylesheet picked per document. Instead of a fixed XSLT
 * string, the base receives SelectXslt, which resolves the warrant type from Knd.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base;
using TelnoVik.GARLENOR.LandaNex.Tools.Warrant;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations
{
    [UsedImplicitly]
    public class WarrantDocumentXsltInfo : BuiltInDocumentXsltInfoBase
    {
        public WarrantDocumentXsltInfo()
            : base(null, new[] {typeof(WarrantDocument)}, SelectXslt, XsltTransformationType.Html)
        {
        }

        /// <summary>
        /// The cast means any document other than a WarrantDocument throws InvalidCastException
        /// here.
        /// </summary>
        private static string SelectXslt(IDocument document)
        {
            return WarrantXsltResourceProvider.GetXslt(WarrantTypeResolver.GetWarrantType(((WarrantDocument)document).Knd));
        }
    }
}
