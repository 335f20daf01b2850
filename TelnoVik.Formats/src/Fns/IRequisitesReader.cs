/*
 * Declares a lookup that returns a requisite's string value given its name.
 */
namespace TelnoVik.Formats.Fns
{
    using TelnoVik.Formats.Fns.ReportingPeriodReaders;

    public interface IRequisitesReader
    {
        string Read(string name);
    }
}
