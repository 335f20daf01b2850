/*
 * Template for operator stamp creators. Create checks the circulation type and asks the subclass
 * for the result document. It then fills the stamp with that document's inspection-signature
 * certificate, the status chosen by the subclass and the document's creation time marked as UTC.
 * Subclasses supply DCType, FindResultDocument and GetProtocolStatus, and can use
 * FindLatestDocument for time-ordered searches.
 */
using System;
using System.Linq;
using KE.API.FSprinterV3.TransportObjects;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.StampInfo
{
    public abstract class StampInfoKoCreatorBase : IStampInfoKoCreator
    {
        public StampInfoKO Create(IDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException("dc");
            if(dc.DCType != DCType)
                throw new ArgumentException(string.Format("Тип ДО должен быть равен '{0}'", DCType), "DCType");
            var resultDocument = FindResultDocument(dc);
            // A circulation without a result document gives null rather than a stamp.
            if(resultDocument == null)
                return null;
            var info = new StampInfoKO
                {
                    Certificate = FindCertificate(resultDocument),
                    ProtocolStatus = GetProtocolStatus(resultDocument),
                    SignDateTime = DateTime.SpecifyKind(resultDocument.CreateTime, DateTimeKind.Utc)
                };
            return info;
        }

        public abstract DCType DCType { get; }

        protected abstract IDocument FindResultDocument(IDC dc);

        protected InputContent FindCertificate(IDocument document)
        {
            var cert = document.FindSignatureCertificate(Format4Constants.SignatureTypes.Inspection);
            // A missing inspection signature leaves Certificate null instead of failing.
            return cert == null ? null : InputContent.FromBytes(cert.Serialize());
        }

        protected abstract ProtocolStatus GetProtocolStatus(IDocument document);

        protected IDocument FindLatestDocument(IDC dc, Func<IDocument, bool> condition)
        {
            // The condition runs over documents in ascending CreateTime, so the newest match is
            // returned.
            return dc.GetDocuments().OrderBy(document => document.CreateTime).LastOrDefault(condition);
        }
    }
}
