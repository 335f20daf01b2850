using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous UtcNow call of the KEWebService SOAP proxy.
    /// </summary>
    public class UtcNowCompletedEventArgs : AsyncCompletedEventArgs
    {
        public UtcNowCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
