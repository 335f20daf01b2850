/*
 * Maps document type keys to the receivers for error messages, error notifications and signatures.
 * The constructor null-checks and stores a receiver provider and a signature receiver. CreateMap
 * then gives each error receiver a document receiver requested from the provider for documents
 * with detached signatures, and hands the signature receiver straight to the signature entry.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Common;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.ReceiversMapCreators
{
    public class CommonLandaNexDocumentReceiversMapCreator : IKELiteDocumentReceiversMapCreator
    {
        public CommonLandaNexDocumentReceiversMapCreator([NotNull] IDocumentReceiverProvider documentReceiverProvider, [NotNull] ISignatureReceiver signatureReceiver)
        {
            // Both checks run at construction, so a missing dependency fails here rather than
            // later inside CreateMap, which dereferences the fields unchecked.
            this.documentReceiverProvider = documentReceiverProvider ?? throw new ArgumentNullException(nameof(documentReceiverProvider));
            this.signatureReceiver = signatureReceiver ?? throw new ArgumentNullException(nameof(signatureReceiver));
        }

        public IDictionary<string, IKELiteDocumentReceiver> CreateMap()
        {
            // Each call builds a new dictionary with new receiver objects. The initializer uses
            // Add, so two equal type keys would throw ArgumentException.
            return new Dictionary<string, IKELiteDocumentReceiver>
            {
                {DocumentType.Error, new ErrorMessageDocumentReceiver(GetDocumentReceiver())},
                {DocumentType.ErrorNotification, new ErrorNotificationDocumentReceiver(GetDocumentReceiver())},
                {DocumentType.Signature, new SignatureDocumentReceiver(signatureReceiver)},
            };
        }

        /// <summary>
        /// Called once per error entry, so each receiver gets the result of its own provider call.
        /// Whether those results are one shared object depends on the provider.
        /// </summary>
        private IDocumentReceiver GetDocumentReceiver()
        {
            return documentReceiverProvider.GetFor(DocumentReceiverType.DocumentWithDetachedSignaturesReceiver);
        }

        private readonly IDocumentReceiverProvider documentReceiverProvider;
        private readonly ISignatureReceiver signatureReceiver;
    }
}
