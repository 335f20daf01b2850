using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous RequestInformation2 call of the KEWebService SOAP proxy.
    /// </summary>
    public class RequestInformation2CompletedEventArgs : AsyncCompletedEventArgs
    {
        public RequestInformation2CompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
