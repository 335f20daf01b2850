/*
 * Picks the main transaction type string of a docflow and returns a non-null value.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools
{
    public interface IKELiteDocflowMainTransactionTypeResolver
    {
        [NotNull]
        string ResolveFor([NotNull] LandaNexDocflow docflow);
    }
}
