/*
 * Replaces a check program's protocol on a document. Any earlier protocol from the same check
 * program attached to that document is removed first. The new protocol content is then stored as a
 * check document in the circulation.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class CheckDocumentSaver<TDC> : ICheckProtocolSaver<TDC> where TDC : IDC
    {
        public CheckDocumentSaver(IDCManager dcManager)
        {
            this.dcManager = dcManager;
        }

        public IDocument CreateAndSaveCheckProtocol(TDC dc, IDocument document, string checkProgramId, byte[] protocolContent, int? errors, int? warnings, string programName, string programVersion, ContentType protocolContentType = ContentType.Unknown)
        {
            // With a null document there is nothing to match, so nothing is removed and the new
            // protocol is created with a null document.
            if (document != null)
            {
                // Only the first earlier protocol whose ProgramId equals checkProgramId is
                // removed; protocols from other check programs stay.
                var oldCheckDocument = dc.FindCheckDocuments(document).FirstOrDefault(checkDocumentCur => checkDocumentCur.ProgramId == checkProgramId);
                if (oldCheckDocument != null)
                    dcManager.RemoveDocument(oldCheckDocument);
            }
            // The proxy built from the raw bytes goes to the manager, which passes the stored
            // content to the factory lambda; the protocol is stamped with local DateTime.Now.
            return dcManager.AddDocument(DocumentProxyFactory.Create(protocolContent), content => new CheckDocument(dc, document, checkProgramId, DateTime.Now, content, errors, warnings, programName, programVersion, protocolContentType));
        }

        private readonly IDCManager dcManager;
    }
}
