using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous ExchangePackage call of the KEWebService SOAP proxy.
    /// </summary>
    public class ExchangePackageCompletedEventArgs : AsyncCompletedEventArgs
    {
        public ExchangePackageCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
