using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous GetProviderVersion call of the KEWebService SOAP proxy.
    /// </summary>
    public class GetProviderVersionCompletedEventArgs : AsyncCompletedEventArgs
    {
        public GetProviderVersionCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
