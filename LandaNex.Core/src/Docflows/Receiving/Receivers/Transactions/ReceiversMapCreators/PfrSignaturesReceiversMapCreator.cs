/*
 * Builds the map from PFR signature transaction types to signature receivers; it holds a single
 * entry, the BPI protocol receipt, whose receiver is built around the injected signature receiver.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Signatures;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Signatures.Pfr.BPI;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.ReceiversMapCreators
{
    public class PfrSignaturesReceiversMapCreator : IKELiteSignaturesReceiversMapCreator
    {
        private readonly ISignatureReceiver signatureReceiver;

        public PfrSignaturesReceiversMapCreator([NotNull] ISignatureReceiver signatureReceiver)
        {
            this.signatureReceiver = signatureReceiver ?? throw new ArgumentNullException(nameof(signatureReceiver));
        }

        /// <summary>
        /// Unlike the document maps, this one is keyed by a TransactionType constant, and a new
        /// dictionary and receiver are created on every call.
        /// </summary>
        public IDictionary<string, IKELiteSignatureReceiver> CreateMap()
        {
            return new Dictionary<string, IKELiteSignatureReceiver>
                {
                    {
                        TransactionType.PfrReport.BPI.ProtocolReceipt,
                        new PfrProtocolReceiptSignaturesReceiver(signatureReceiver)
                    },
                };
        }
    }
}
