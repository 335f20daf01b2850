using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous GPR_ShouldSendViaGPR call of the KEWebService SOAP proxy.
    /// </summary>
    public class GPR_ShouldSendViaGPRCompletedEventArgs : AsyncCompletedEventArgs
    {
        public GPR_ShouldSendViaGPRCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
