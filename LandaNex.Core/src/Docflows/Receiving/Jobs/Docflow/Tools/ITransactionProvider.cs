/*
 * Returns a docflow's main transaction, or its first one when there is no main transaction; the
 * result is annotated NotNull.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools
{
    public interface ITransactionProvider
    {
        [NotNull]
        LandaNexTransaction GetMainOrFirst([NotNull] LandaNexDocflow docflow);
    }
}
