using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous PFR_SendLetterPackage call of the KEWebService SOAP proxy.
    /// </summary>
    public class PFR_SendLetterPackageCompletedEventArgs : AsyncCompletedEventArgs
    {
        public PFR_SendLetterPackageCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
