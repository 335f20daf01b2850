using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous PFR_RegisterOrganization call of the KEWebService SOAP proxy.
    /// </summary>
    public class PFR_RegisterOrganizationCompletedEventArgs : AsyncCompletedEventArgs
    {
        public PFR_RegisterOrganizationCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
