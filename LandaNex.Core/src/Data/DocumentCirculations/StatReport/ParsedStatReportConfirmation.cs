/*
 * Holds a Togs value and an optional send time, both set only through the constructor.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    public class ParsedStatReportConfirmation
    {
        public ParsedStatReportConfirmation(string togs, DateTime? sendTime)
        {
            Togs = togs;
            SendTime = sendTime;
        }

        public string Togs { get; private set; }
        public DateTime? SendTime { get; private set; }
    }
}
