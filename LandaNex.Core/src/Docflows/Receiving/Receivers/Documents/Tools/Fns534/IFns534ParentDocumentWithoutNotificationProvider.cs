/*
 * Find looks for a parent document without notification for an IFns534DC and transaction type. A
 * null result means none was found.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534
{
    public interface IFns534ParentDocumentWithoutNotificationProvider
    {
        [CanBeNull]
        IDocument Find([NotNull] IFns534DC dc, [NotNull] string transactionType);
    }
}
