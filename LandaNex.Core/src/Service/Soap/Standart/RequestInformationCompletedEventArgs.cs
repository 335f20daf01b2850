using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous RequestInformation call of the KEWebService SOAP proxy.
    /// </summary>
    public class RequestInformationCompletedEventArgs : AsyncCompletedEventArgs
    {
        public RequestInformationCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
