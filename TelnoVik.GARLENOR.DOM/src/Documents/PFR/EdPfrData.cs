/*
 * GUID and date-time read from the service-info block, cached by EdPfrReader.
 */
using System;

namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    internal class EdPfrData
    {
        public Guid DocumentId;
        public DateTime? DocumentDateTime;
    }
}
