/*
 * Protocol document for 2-NDFL acceptance whose content is read as Plain1251 text and scored by
 * Protocol2NdflParser when fields are initialised; the resulting Status is what the IProtocol
 * interface exposes to the status calculators.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns
{
    public class AcceptanceResult2NdflProtocolDocument : Document, IProtocol
    {
        public AcceptanceResult2NdflProtocolDocument(IDC dc, IDocumentContent documentContent, DateTime creationTime)
            : base(dc, documentContent, creationTime)
        {
        }

        public MNSReport.ProtocolResult Status => status;

        public override string UserType => "Протокол приема 2-НДФЛ";

        protected override ContentType GetContentType()
        {
            return ContentType.Plain1251;
        }

        /// <summary>
        /// Decodes the whole stream with RussianEncodings.Enc1251 before parsing. The parser's
        /// yes/no answer is cast to ProtocolResult as underlying value 1 for positive and 0
        /// otherwise, so the enum members with those values decide its meaning.
        /// </summary>
        protected override void InitFields(IDataWithSize data)
        {
            string rawContent;
            using(var stream = data.GetStream())
                rawContent = stream.DecodeString(RussianEncodings.Enc1251);

            var isPositive = new Protocol2NdflParser().IsPositive(rawContent);
            status = (MNSReport.ProtocolResult)(isPositive ? 1 : 0);
        }

        [OnlyForNHibernate]
        // ReSharper disable once UnusedMember.Local
        private AcceptanceResult2NdflProtocolDocument()
        {
        }

        private MNSReport.ProtocolResult status;
    }
}
