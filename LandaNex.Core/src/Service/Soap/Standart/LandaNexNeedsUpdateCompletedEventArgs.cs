using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous LandaNexNeedsUpdate call of the KEWebService SOAP proxy.
    /// </summary>
    public class LandaNexNeedsUpdateCompletedEventArgs : AsyncCompletedEventArgs
    {
        public LandaNexNeedsUpdateCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
