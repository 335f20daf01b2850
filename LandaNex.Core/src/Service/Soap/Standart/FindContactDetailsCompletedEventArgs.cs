using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous FindContactDetails call of the KEWebService SOAP proxy.
    /// </summary>
    public class FindContactDetailsCompletedEventArgs : AsyncCompletedEventArgs
    {
        public FindContactDetailsCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
