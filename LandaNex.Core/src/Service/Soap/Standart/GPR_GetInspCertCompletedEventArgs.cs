using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous GPR_GetInspCert call of the KEWebService SOAP proxy.
    /// </summary>
    public class GPR_GetInspCertCompletedEventArgs : AsyncCompletedEventArgs
    {
        public GPR_GetInspCertCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
