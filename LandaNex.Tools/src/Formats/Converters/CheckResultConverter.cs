/*
 * Translates the provider protocol's CheckResult into LandaNexCheckResult through an explicit
 * one-to-one switch over Error, Warning and OK.
 */
using System;
using System.Diagnostics;
using JetBrains.Annotations;
using TelnoVik.Formats.ProviderProtocol;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
    [UsedImplicitly]
    [DebuggerDisplay("Type: CheckResultConverter")]
    public class CheckResultConverter : ICheckResultConverter
    {
        public LandaNexCheckResult ToLandaNexCheckResult(CheckResult checkResult)
        {
            switch (checkResult)
            {
                case CheckResult.Error:
                    return LandaNexCheckResult.Error;
                case CheckResult.Warning:
                    return LandaNexCheckResult.Warning;
                case CheckResult.OK:
                    return LandaNexCheckResult.OK;
                default:
                    // Any other value, such as an undefined integer cast to the enum, throws
                    // ArgumentException instead of falling back to a default.
                    throw new ArgumentException($"Неизвестный тип результата '{checkResult}'");
            }
        }
    }
}
