/*
 * Parses an ION request either from raw data or from a request document. Both overloads take and
 * return non-null values.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
    public interface IFnsIonRequestParser
    {
        [NotNull]
        FnsIonRequestParseResult Parse([NotNull] IData content);

        [NotNull]
        FnsIonRequestParseResult Parse([NotNull] IFnsIonRequestDocument requestDocument);
    }
}
