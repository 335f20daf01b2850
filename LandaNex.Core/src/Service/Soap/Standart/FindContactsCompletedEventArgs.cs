using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous FindContacts call of the KEWebService SOAP proxy.
    /// </summary>
    public class FindContactsCompletedEventArgs : AsyncCompletedEventArgs
    {
        public FindContactsCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
