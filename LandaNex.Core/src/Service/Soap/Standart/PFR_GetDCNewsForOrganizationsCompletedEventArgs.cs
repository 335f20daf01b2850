using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous PFR_GetDCNewsForOrganizations call of the KEWebService SOAP proxy.
    /// </summary>
    public class PFR_GetDCNewsForOrganizationsCompletedEventArgs : AsyncCompletedEventArgs
    {
        public PFR_GetDCNewsForOrganizationsCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
