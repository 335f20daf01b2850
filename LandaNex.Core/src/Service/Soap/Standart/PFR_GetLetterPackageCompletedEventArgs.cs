using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous PFR_GetLetterPackage call of the KEWebService SOAP proxy.
    /// </summary>
    public class PFR_GetLetterPackageCompletedEventArgs : AsyncCompletedEventArgs
    {
        public PFR_GetLetterPackageCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
