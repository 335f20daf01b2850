/*
 * Provides Update and Validate operations on a non-null account.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public interface IAccountValidator
    {
        void Update([NotNull] IAccount account);
        void Validate([NotNull] IAccount account);
    }
}
