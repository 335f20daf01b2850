/*
 * Returns a circulation's send time for a stamp, or null when it was not sent. Only FSS
 * circulations get the time marked as UTC; other kinds keep their DateTimeKind as stored.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.StampInfo
{
    public class StampSignDateTimeProvider : IStampSignDateTimeProvider
    {
        public DateTime? GetOrDefault(IDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException("dc");
            if(dc.SendTime == null)
                return null;
            if(!(dc is IFssDC))
                return dc.SendTime;
            return DateTime.SpecifyKind((DateTime)dc.SendTime, DateTimeKind.Utc);
        }
    }
}
