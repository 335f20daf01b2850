/*
 * Builds a check service for an account; both the account and the result are annotated NotNull.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC
{
    using TelnoVik.GARLENOR.LandaNex.Core.Data;

    public interface ICheckPfrServiceFactory
    {
        [NotNull]
        ICheckPfrDCService Create([NotNull] IAccount account);
    }
}
