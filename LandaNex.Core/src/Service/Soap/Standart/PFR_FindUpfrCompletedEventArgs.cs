using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous PFR_FindUpfr call of the KEWebService SOAP proxy.
    /// </summary>
    public class PFR_FindUpfrCompletedEventArgs : AsyncCompletedEventArgs
    {
        public PFR_FindUpfrCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
