using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous GPR_GetUserCert call of the KEWebService SOAP proxy.
    /// </summary>
    public class GPR_GetUserCertCompletedEventArgs : AsyncCompletedEventArgs
    {
        public GPR_GetUserCertCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
