using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous PFR_GetDCNewsForOrganizationsNew call of the KEWebService SOAP proxy.
    /// </summary>
    public class PFR_GetDCNewsForOrganizationsNewCompletedEventArgs : AsyncCompletedEventArgs
    {
        public PFR_GetDCNewsForOrganizationsNewCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
