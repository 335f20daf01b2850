/*
 * Three error severities; as declared, Fatal is 0, Error is 1 and Warning is 2.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckFss.Data
{
    public enum ErrorLevel
    {
        Fatal,
        Error,
        Warning
    }
}
