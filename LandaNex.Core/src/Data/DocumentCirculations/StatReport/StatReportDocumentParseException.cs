/*
 * Base class for the internal stat-report parse errors; its protected constructor lets only
 * subclasses supply the message.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    internal class StatReportDocumentParseException : Exception
    {
        protected StatReportDocumentParseException(string message) : base(message) { }
    }
}
