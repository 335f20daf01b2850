using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous PFR_Send56FLPackage call of the KEWebService SOAP proxy.
    /// </summary>
    public class PFR_Send56FLPackageCompletedEventArgs : AsyncCompletedEventArgs
    {
        public PFR_Send56FLPackageCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
