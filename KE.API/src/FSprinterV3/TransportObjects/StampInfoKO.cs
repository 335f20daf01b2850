using System;

namespace KE.API.FSprinterV3.TransportObjects
{
    /// <summary>
    /// The receiver's stamp: inspection certificate, protocol outcome and time, and for social
    /// insurance reports their id there.
    /// </summary>
    public class StampInfoKO
    {
        public InputContent Certificate { get; set; }

        public ProtocolStatus ProtocolStatus { get; set; }

        public DateTime SignDateTime { get; set; }

        public string FssReportId { get; set; }
    }
}
