/*
 * Receives a 2-NDFL acceptance registry: Receive rejects any null argument and delegates to the
 * injected IDocumentReceiver with a factory lambda that builds an
 * AcceptanceResult2NdflRegistryDocument, and a final flag of true where the error receivers pass
 * false. DocumentType returns the Fns534 acceptance-registry constant, and the single field keeps
 * the delegate set once in the constructor.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Report
{
    /// <summary>
    /// Stores a 2-NDFL acceptance registry received from the tax office.
    /// </summary>
    public class AcceptanceResult2NdflRegistryDocumentReceiver : IKELiteDocumentReceiver
    {
        #region Constructors

        public AcceptanceResult2NdflRegistryDocumentReceiver([NotNull] IDocumentReceiver documentReceiver)
        {
            // A null receiver is rejected at construction, so the field is non-null for every
            // later Receive call.
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException("documentReceiver");
        }

        #endregion

        #region IKELiteDocumentReceiver Members

        /// <summary>
        /// Every argument is required; docflow is checked but not otherwise used.
        /// </summary>
        public IDocument Receive(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction, LandaNexDocument landaNexDocument)
        {
            // Each check throws ArgumentNullException with the parameter's name, and the first
            // null in parameter order wins.
            if(account == null)
                throw new ArgumentNullException("account");
            if(dc == null)
                throw new ArgumentNullException("dc");
            if(docflow == null)
                throw new ArgumentNullException("docflow");
            if(transaction == null)
                throw new ArgumentNullException("transaction");
            if(landaNexDocument == null)
                throw new ArgumentNullException("landaNexDocument");

            // The received type is ignored by the factory, and the registry is dated by the
            // transaction's creation date.
            var document = documentReceiver.Receive(
                account, dc, landaNexDocument,
                (content, type) => new AcceptanceResult2NdflRegistryDocument(dc, content, transaction.CreationDate), true);
            // The delegate's result is returned unchanged, with no further processing here.
            return document;
        }

        public string DocumentType
        {
            get { return Models.Types.DocumentType.Fns534.AcceptanceResult2NdflRegistry; }
        }

        #endregion

        /// <summary>
        /// Readonly and assigned only in the constructor.
        /// </summary>
        private readonly IDocumentReceiver documentReceiver;
    }
}
