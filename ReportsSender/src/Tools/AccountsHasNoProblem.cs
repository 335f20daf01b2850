using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.ReportsSender.Tools
{
    /// <summary>
    /// The program can work without the configurator only when there is an account and at least
    /// one of them is active.
    /// </summary>
    public class AccountsHasNoProblem
    {
        public AccountsHasNoProblem([NotNull] IAccount[] allAccounts, [NotNull] IAccount[] activeAccounts)
        {
            this.allAccounts = allAccounts;
            this.activeAccounts = activeAccounts;
        }

        public bool IsTrue
        {
            get { return allAccounts.Length > 0 && activeAccounts.Length > 0; }
        }

        [NotNull] private readonly IAccount[] allAccounts;
        [NotNull] private readonly IAccount[] activeAccounts;
    }
}
