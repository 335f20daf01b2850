using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous GPR_CreateFileName call of the KEWebService SOAP proxy.
    /// </summary>
    public class GPR_CreateFileNameCompletedEventArgs : AsyncCompletedEventArgs
    {
        public GPR_CreateFileNameCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
