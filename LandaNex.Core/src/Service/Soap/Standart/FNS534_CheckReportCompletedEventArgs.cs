using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous FNS534_CheckReport call of the KEWebService SOAP proxy.
    /// </summary>
    public class FNS534_CheckReportCompletedEventArgs : AsyncCompletedEventArgs
    {
        public FNS534_CheckReportCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
