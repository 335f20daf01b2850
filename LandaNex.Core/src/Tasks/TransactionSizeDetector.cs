/*
 * Estimates a transaction's total size in bytes. It adds a fixed allowance, in kilobytes chosen by
 * MNS report transaction name, to the document size.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    internal class TransactionSizeDetector
    {
        /// <summary>
        /// Computed once in the constructor; TotalSize only returns it.
        /// </summary>
        private readonly int totalSize;
        private const int defaultKBytes = 8;
        private const int bytesInKByte = 1024;
        private const int base64Multiplier = 1;

        internal TransactionSizeDetector(string transactionName, int documentSize)
        {
            totalSize = GetTotalDocumentSize(transactionName, documentSize);
        }

        internal int TotalSize
        {
            get { return totalSize; }
        }

        private static int GetTotalDocumentSize(string transactionName, int documentSize)
        {
            var allowedTransactionNames = MNSReportDC.TransactionTypes;
            int needBytes;
            // Names are compared with ordinal string equality; any name that matches none of the
            // three gets the default allowance.
            if(transactionName == allowedTransactionNames.Report.Name)
                needBytes = 13;
            else if(transactionName == allowedTransactionNames.Confirmation.Name)
                needBytes = 5;
            else if(transactionName == allowedTransactionNames.Protocol.Name)
                needBytes = 10;
            else
                needBytes = defaultKBytes;
            // A 20000-byte report gives 20000 + 13 * 1024 = 33312. In an unchecked context, a sum
            // above int.MaxValue wraps around.
            return documentSize + needBytes * bytesInKByte;
        }
    }
}
