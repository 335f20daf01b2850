using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// Outcome of an asynchronous PostStatistics call of the KEWebService SOAP proxy.
    /// </summary>
    public class PostStatisticsCompletedEventArgs : AsyncCompletedEventArgs
    {
        public PostStatisticsCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
