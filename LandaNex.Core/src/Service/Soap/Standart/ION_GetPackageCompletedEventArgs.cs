using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous ION_GetPackage call of the KEWebService SOAP proxy.
    /// </summary>
    public class ION_GetPackageCompletedEventArgs : AsyncCompletedEventArgs
    {
        public ION_GetPackageCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
