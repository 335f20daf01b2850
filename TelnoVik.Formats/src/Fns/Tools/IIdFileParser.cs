/*
 * Contract for matching, parsing and formatting IdFile strings against one layout, with both
 * tolerant and null-returning parsing.
 */
namespace TelnoVik.Formats.Fns.Tools
{
    public interface IIdFileParser
    {
        bool TryParse(string idFile, out IdFile result);
        bool IsMatch(string idFile);
        IdFile Parse(string idFile);
        string ToString(IdFile idFile);
    }
}
