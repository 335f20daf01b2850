using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous PFR_GetUpfrList call of the KEWebService SOAP proxy.
    /// </summary>
    public class PFR_GetUpfrListCompletedEventArgs : AsyncCompletedEventArgs
    {
        public PFR_GetUpfrListCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
