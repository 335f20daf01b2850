using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous FNS534_SendIonPackage call of the KEWebService SOAP proxy.
    /// </summary>
    public class FNS534_SendIonPackageCompletedEventArgs : AsyncCompletedEventArgs
    {
        public FNS534_SendIonPackageCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
