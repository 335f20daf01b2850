/*
 * Mutable date range of two DateTime values; the constructor sets both and never checks that Begin
 * precedes End.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models
{
    public class LandaNexDatePeriod
    {
        public LandaNexDatePeriod(DateTime begin, DateTime end)
        {
            Begin = begin;
            End = end;
        }

        public DateTime Begin { get; set; }
        public DateTime End { get; set; }
    }
}
