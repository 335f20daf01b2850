/*
 * Contract for building IdFile values from IdFileData, with a Try variant alongside.
 */
namespace TelnoVik.Formats.Fns.Tools
{
    public interface IIdfileGenerator
    {
        IdFile GenerateIdFile(IdFileData idFileData);
        IdFile TryGenerateIdFile(IdFileData idFileData);
    }
}
