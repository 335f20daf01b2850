/*
 * Writes a log4net description of a Format4 package. The first line gives its DC type, transaction
 * type and DC id, followed by one tab-indented line per document and then per signature.
 */
using log4net;
using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public class PackageDescriptionLogger : IPackageDescriptionLogger
    {
        public PackageDescriptionLogger(ILog log)
        {
            this.log = log;
        }

        public void LogPackage4(Package package)
        {
            log.Info(string.Format("dcType={0} transaction={1} dcId={2}", package.DCType, package.TransactionType, package.DCId));
            // Document ids and signed-document ids are both printed with ToNumericString, so
            // signature lines can be matched to document lines.
            foreach (var document in package.GetDocuments())
                log.InfoFormat(string.Format("\tdocumentType={0} id={1} contentType={2} encryption={3} compression={4}",
                                             document.Type, document.Id.ToNumericString(), document.ContentType, document.EncryptionType,
                                             document.CompressionType));

            // Signatures are listed only after all documents.
            foreach (var signature in package.GetSignatures())
                log.InfoFormat(string.Format("\tsignature of document {0} type={1} encryption={2}",
                                             signature.DocumentId.ToNumericString(), signature.Type, signature.EncryptionType));
        }

        private readonly ILog log;
    }
}
