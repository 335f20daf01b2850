using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous FNS_GetInspectionExchangeMode call of the KEWebService SOAP proxy.
    /// </summary>
    public class FNS_GetInspectionExchangeModeCompletedEventArgs : AsyncCompletedEventArgs
    {
        public FNS_GetInspectionExchangeModeCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
