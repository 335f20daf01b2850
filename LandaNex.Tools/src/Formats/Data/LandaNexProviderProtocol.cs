/*
 * Immutable pair of a check result and its formatted text, set once in the constructor.
 */
using System;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class LandaNexProviderProtocol
    {
        /// <summary>
        /// A null formatted content throws ArgumentNullException, so FormattedContent is never null
        /// afterwards.
        /// </summary>
        public LandaNexProviderProtocol(LandaNexCheckResult checkResult, [NotNull]string formattedContent)
        {
            Result = checkResult;
            FormattedContent = formattedContent ?? throw new ArgumentNullException("formattedContent");
        }

        public LandaNexCheckResult Result { get; private set; }

        public string FormattedContent { get; private set; }
    }
}
