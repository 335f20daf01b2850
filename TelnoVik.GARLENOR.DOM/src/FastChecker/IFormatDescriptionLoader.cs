/*
 * Loads a FormatDescription selected by its кнд and версия arguments.
 */
namespace TelnoVik.GARLENOR.DOM.FastChecker
{
    public interface IFormatDescriptionLoader
    {
        FormatDescription LoadFormat(string кнд, string версия);
    }
}
