using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous ExchangePackageWithLandaNexVersionVerification call of the KEWebService SOAP proxy.
    /// </summary>
    public class ExchangePackageWithLandaNexVersionVerificationCompletedEventArgs : AsyncCompletedEventArgs
    {
        public ExchangePackageWithLandaNexVersionVerificationCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
