/*
 * Inspection control protocol in the MNS report circulation: it is built from stored content or a
 * content accessor without an initFields callback, and gets its Status from ProtocolResultParser
 * when the base calls InitFields.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport
{
    public class Protocol : ProtocolBase
    {
        public Protocol([NotNull] IDC mnsReportDC, [NotNull] IDocumentContent documentContent, DateTime creationTime)
            : base(mnsReportDC, documentContent, creationTime)
        {
        }

        public Protocol([NotNull] IDC mnsReportDC, [NotNull] IContentAccessor<Guid, IDocumentContent> contentAccessor, DateTime creationTime)
            : base(mnsReportDC, contentAccessor, creationTime)
        {
        }

        [OnlyForNHibernate]
        private Protocol()
        {
        }

        public override string UserType => "Протокол контроля инспекции";

        /// <summary>
        /// Identifies this document as the Protocol entry of its circulation's document types.
        /// </summary>
        internal override DocumentType DocumentType()
        {
            return MNSReportDC.DocumentTypes.Protocol;
        }

        protected override void InitFields(IDataWithSize data)
        {
            // The parser is given the whole document rather than the data argument, and its result
            // becomes the protocol status.
            Status = new ProtocolResultParser().GetProtocolStatus(this);
        }
    }
}
