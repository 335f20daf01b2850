/*
 * Registers two properties for warrant provider protocol documents. "checkResult" is converted to
 * a string with ToString, and "formattedContent" is returned as the document holds it, with no
 * further conversion by this class.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors
{
    [UsedImplicitly]
    public class WarrantProviderProtocolDocumentPropertyExtractor : BaseDocumentPropertyExtractor<WarrantProviderProtocolDocument>
    {
        public WarrantProviderProtocolDocumentPropertyExtractor()
        {
            RegisterDelegate("checkResult", d => d.CheckResult.ToString());
            RegisterDelegate("formattedContent", d => d.FormattedContent);
        }
    }
}
