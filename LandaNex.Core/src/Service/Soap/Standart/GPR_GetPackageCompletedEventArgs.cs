using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous GPR_GetPackage call of the KEWebService SOAP proxy.
    /// </summary>
    public class GPR_GetPackageCompletedEventArgs : AsyncCompletedEventArgs
    {
        public GPR_GetPackageCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
