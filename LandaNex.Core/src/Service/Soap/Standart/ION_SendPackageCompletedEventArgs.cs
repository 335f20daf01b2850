using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous ION_SendPackage call of the KEWebService SOAP proxy.
    /// </summary>
    public class ION_SendPackageCompletedEventArgs : AsyncCompletedEventArgs
    {
        public ION_SendPackageCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
