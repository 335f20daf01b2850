/*
 * Create returns a non-null IKELiteDocflowsSet ready to be filled.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.Sets
{
    public interface IKELiteDocflowsSetFactory
    {
        [NotNull]
        IKELiteDocflowsSet Create();
    }
}
