using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous PFR_SendRsvSzvPackage call of the KEWebService SOAP proxy.
    /// </summary>
    public class PFR_SendRsvSzvPackageCompletedEventArgs : AsyncCompletedEventArgs
    {
        public PFR_SendRsvSzvPackageCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
