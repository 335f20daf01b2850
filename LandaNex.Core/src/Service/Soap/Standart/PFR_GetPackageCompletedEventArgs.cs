using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous PFR_GetPackage call of the KEWebService SOAP proxy.
    /// </summary>
    public class PFR_GetPackageCompletedEventArgs : AsyncCompletedEventArgs
    {
        public PFR_GetPackageCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
