using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous PFR_SendPackage call of the KEWebService SOAP proxy.
    /// </summary>
    public class PFR_SendPackageCompletedEventArgs : AsyncCompletedEventArgs
    {
        public PFR_SendPackageCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
