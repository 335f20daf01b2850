using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous LETTER_SendPackage call of the KEWebService SOAP proxy.
    /// </summary>
    public class LETTER_SendPackageCompletedEventArgs : AsyncCompletedEventArgs
    {
        public LETTER_SendPackageCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
