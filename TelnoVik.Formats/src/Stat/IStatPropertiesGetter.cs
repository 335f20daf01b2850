/*
 * Exposes a Stat report's requisites: its period as code, string, date range and description,
 * identifying codes, report type, file name and extra properties.
 */
namespace TelnoVik.Formats.Stat
{
    using System.Collections.Generic;

    public interface IStatPropertiesGetter
    {
        int PeriodCode { get; }

        string PeriodCodeString { get; }

        DatePeriod Period { get; }

        string PeriodDescription { get; }

        string Okpo { get; }

        string Okud { get; }

        string Idf { get; }

        string Idp { get; }

        StatDocumentType ReportType { get; }

        string FileName { get; }

        IEnumerable<PropEntry> AdditionalProperties { get; }
    }
}
