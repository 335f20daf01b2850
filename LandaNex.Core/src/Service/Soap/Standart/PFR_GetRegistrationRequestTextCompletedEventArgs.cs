using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous PFR_GetRegistrationRequestText call of the KEWebService SOAP proxy.
    /// </summary>
    public class PFR_GetRegistrationRequestTextCompletedEventArgs : AsyncCompletedEventArgs
    {
        public PFR_GetRegistrationRequestTextCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
