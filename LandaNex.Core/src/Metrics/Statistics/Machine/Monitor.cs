/*
 * Holds one screen's description as preformatted strings plus a primary flag, ready to be sent as
 * metric variables.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics.Machine
{
    public class Monitor
    {
        public bool Primary { get; set; }
        public string Resolution { get; set; }
        public string LeftTopPoint { get; set; }
        public string RightBottomPoint { get; set; }
    }
}
