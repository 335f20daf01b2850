/*
 * Handles a signature-type document without creating a new one. It looks up the document already
 * stored in the circulation under the incoming document's Id. It then passes each signature
 * carried by the incoming document to an ISignatureReceiver against that stored document. The
 * stored document is the result.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Common
{
    public class SignatureDocumentReceiver : IKELiteDocumentReceiver
    {
        #region Constructors

        public SignatureDocumentReceiver([NotNull] ISignatureReceiver signatureReceiver)
        {
            this.signatureReceiver = signatureReceiver ?? throw new ArgumentNullException("signatureReceiver");
        }

        #endregion

        #region IKELiteDocumentReceiver Members

        public IDocument Receive(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction, LandaNexDocument landaNexDocument)
        {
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

            // The incoming document's Id must name a document already held by dc. What happens
            // when none exists is decided by GetDocument.
            var retVal = dc.GetDocument(landaNexDocument.Id);
            // Signatures are handed over one at a time, in the order the incoming document lists
            // them. With no signatures, the stored document is returned unchanged.
            foreach(var signature in landaNexDocument.Signatures)
                signatureReceiver.Receive(account, dc, retVal, landaNexDocument, signature);
            return retVal;
        }

        public string DocumentType
        {
            // This matches the receiver to Signature documents.
            get { return Models.Types.DocumentType.Signature; }
        }

        #endregion

        private readonly ISignatureReceiver signatureReceiver;
    }
}
