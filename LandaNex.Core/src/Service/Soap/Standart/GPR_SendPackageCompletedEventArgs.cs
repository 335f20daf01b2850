using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous GPR_SendPackage call of the KEWebService SOAP proxy.
    /// </summary>
    public class GPR_SendPackageCompletedEventArgs : AsyncCompletedEventArgs
    {
        public GPR_SendPackageCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
