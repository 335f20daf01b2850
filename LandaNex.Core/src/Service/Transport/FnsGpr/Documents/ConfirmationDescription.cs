/*
 * Plain data holder for a transfer timestamp and two string codes, paired with a
 * DocumentSerializer subclass that only passes null to its base.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.Documents
{
    public class ConfirmationDescriptionDocumentSerializer : DocumentSerializer<ConfirmationDescription>
    {
        public ConfirmationDescriptionDocumentSerializer() : base(null)
        {
        }
    }

    public class ConfirmationDescription
    {
        public DateTime TransferringDateTime { get; set; }
        public string IdPol { get; set; }
        public string FinalIfnsCode { get; set; }
    }
}
