using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous GetAuthServiceUrl call of the KEWebService SOAP proxy.
    /// </summary>
    public class GetAuthServiceUrlCompletedEventArgs : AsyncCompletedEventArgs
    {
        public GetAuthServiceUrlCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
