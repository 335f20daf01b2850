/*
 * Parses a stat report date confirmation into a non-null result, either from IData or, through the
 * obsolete overload, from a Stream. Both overloads require non-null input.
 */
using System;
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    public interface IStatReportDCDateConfirmationParser
    {
        [NotNull]
        ParsedStatReportConfirmation Parse([NotNull] IData content);

        [Obsolete("This used by DC.API V1 mechanism. Use StatReportDateConfirmationDocument.GetContentParser(). Only for StatReportTransactionsReceiving_Test")]
        [NotNull]
        ParsedStatReportConfirmation Parse([NotNull] Stream content);
    }
}
