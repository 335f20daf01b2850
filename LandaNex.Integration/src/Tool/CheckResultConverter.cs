/*
 * Maps LandaNexCheckResult onto CheckResult one to one for OK, Warning and Error.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Tool
{
    internal static class CheckResultConverter
    {
        public static CheckResult Convert(LandaNexCheckResult source)
        {
            switch (source)
            {
                case LandaNexCheckResult.OK:
                    return CheckResult.OK;
                case LandaNexCheckResult.Warning:
                    return CheckResult.Warning;
                case LandaNexCheckResult.Error:
                    return CheckResult.Error;
                default:
                    // Any other value, such as an integer cast to the enum that names none of the
                    // three, throws ArgumentException.
                    throw new ArgumentException("Неверное значение результата проверки.");
            }
        }
    }
}
