/*
 * Represents a stored acknowledgement of receipt within a circulation. Loading content makes
 * InitFields parse it with a shared static serializer and keep the receipt time.
 * GetBunchesAndAttachmentsFilenames parses the circulation's acknowledgement again to list the
 * file names it confirms.
 */
#region
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;
#endregion

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public class PFRReportAcknowledgementDocument : Document, IPFRReportAcknowledgementDocument
    {
        public PFRReportAcknowledgementDocument([NotNull] IDC pfrReportDC, [NotNull] IDocumentContent documentContent, DateTime creationTime)
            : base(pfrReportDC, documentContent, creationTime)
        {
        }

        [OnlyForNHibernate]
        protected PFRReportAcknowledgementDocument()
        {
        }

        public bool HasDecryptedContentSent { get; set; }

        public override string UserType => "Подтверждение получения сведений ПФР";

        public DateTime ReceiveDateTime { get; private set; }

        /// <summary>
        /// Reads the acknowledgement held by the owning circulation rather than this instance's own
        /// content, and parses it on every call. Bunches must be present, because Array.ConvertAll
        /// throws on a null array; attachments are optional and skipped when absent. Bunch names
        /// come first, then attachment names.
        /// </summary>
        public string[] GetBunchesAndAttachmentsFilenames()
        {
            var content = DC.GetDocument<PFRReportAcknowledgementDocument>().GetDocumentContent().GetData();
            var acknowledgement = acknowledgementSerializer.DeSerialize(content);
            var result = new List<string>();
            result.AddRange(Array.ConvertAll(acknowledgement.Bunches, input => input.FileName));
            if (acknowledgement.Attachments != null)
                result.AddRange(Array.ConvertAll(acknowledgement.Attachments, input => input.FileName));

            return result.ToArray();
        }

        protected override ContentType GetContentType()
        {
            return ContentType.Xml;
        }

        /// <summary>
        /// ReceiveDateTime is set only here, so it keeps its default until content has been
        /// initialised.
        /// </summary>
        protected override void InitFields(IDataWithSize data)
        {
            base.InitFields(data);
            var acknowledgement = acknowledgementSerializer.DeSerialize(data);
            ReceiveDateTime = acknowledgement.ReceiptDateTime;
        }

        private static readonly PFRReportAcknowledgementSerializer acknowledgementSerializer = new PFRReportAcknowledgementSerializer();
    }
}
