using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous GPR_FindCert call of the KEWebService SOAP proxy.
    /// </summary>
    public class GPR_FindCertCompletedEventArgs : AsyncCompletedEventArgs
    {
        public GPR_FindCertCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
