/*
 * PFR document for ED PFR input. It adds the service-info GUID and date-time from EdPfrData to the
 * header that PFRDocument builds from CommonData, reading both through to the shared EdPfrData.
 */
using System;

namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    public class EDPFRDocument : PFRDocument, IEDPFRDocument
    {
        private readonly EdPfrData edPfrData;

        internal EDPFRDocument(EdPfrData edPfrData, CommonData commonData)
            : base(commonData)
        {
            this.edPfrData = edPfrData;
        }

        public Guid DocumentId { get { return edPfrData.DocumentId; } }
        public DateTime? DocumentDateTime { get { return edPfrData.DocumentDateTime; } }
    }
}
