/*
 * Holds a check result together with its formatted text; both are set once in the constructor,
 * which rejects null text but accepts any check result.
 */
using System;

namespace TelnoVik.Formats.ProviderProtocol
{
    public class ProviderProtocol
    {
        public ProviderProtocol(CheckResult checkResult, string formattedContent)
        {
            if (formattedContent == null)
                throw new ArgumentNullException("formattedContent");

            Result = checkResult;
            FormattedContent = formattedContent;
        }

        public CheckResult Result { get; private set; }
        public string FormattedContent { get; private set; }
    }
}
