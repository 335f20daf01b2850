/*
 * Two severity levels; Error is zero, so it is the default value.
 */
namespace Kontur.FormsClassification
{
    public enum ErrorLevelClassification
    {
        Error = 0,
        Warning = 1
    }
}
