using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous LETTER_GetPackage call of the KEWebService SOAP proxy.
    /// </summary>
    public class LETTER_GetPackageCompletedEventArgs : AsyncCompletedEventArgs
    {
        public LETTER_GetPackageCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
