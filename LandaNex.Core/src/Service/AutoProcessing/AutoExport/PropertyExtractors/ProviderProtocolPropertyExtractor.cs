/*
 * Registers one property, "checkResult", which returns a provider protocol's CheckResult as is.
 * WarrantProviderProtocolDocumentPropertyExtractor uses the same name but converts its value to a
 * string.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors
{
    [UsedImplicitly]
    public class ProviderProtocolPropertyExtractor : BaseDocumentPropertyExtractor<ProviderProtocol>
    {
        public ProviderProtocolPropertyExtractor()
        {
            RegisterDelegate("checkResult", d => d.CheckResult);
        }
    }
}
