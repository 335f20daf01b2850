using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous PFR_GetPackageNew call of the KEWebService SOAP proxy.
    /// </summary>
    public class PFR_GetPackageNewCompletedEventArgs : AsyncCompletedEventArgs
    {
        public PFR_GetPackageNewCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
