using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous PFR_GetLetterDCNewsForOrganizations call of the KEWebService SOAP proxy.
    /// </summary>
    public class PFR_GetLetterDCNewsForOrganizationsCompletedEventArgs : AsyncCompletedEventArgs
    {
        public PFR_GetLetterDCNewsForOrganizationsCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
