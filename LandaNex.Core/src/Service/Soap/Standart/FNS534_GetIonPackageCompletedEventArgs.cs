using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous FNS534_GetIonPackage call of the KEWebService SOAP proxy.
    /// </summary>
    public class FNS534_GetIonPackageCompletedEventArgs : AsyncCompletedEventArgs
    {
        public FNS534_GetIonPackageCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
