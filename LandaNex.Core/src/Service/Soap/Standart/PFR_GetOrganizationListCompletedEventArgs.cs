using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous PFR_GetOrganizationList call of the KEWebService SOAP proxy.
    /// </summary>
    public class PFR_GetOrganizationListCompletedEventArgs : AsyncCompletedEventArgs
    {
        public PFR_GetOrganizationListCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
