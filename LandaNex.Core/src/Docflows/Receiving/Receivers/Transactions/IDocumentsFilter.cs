/*
 * FilterFor returns, as a non-null sequence, the documents of a transaction that are to be handled
 * for a given IDC.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions
{
    public interface IDocumentsFilter
    {
        [NotNull]
        IEnumerable<LandaNexDocument> FilterFor([NotNull] IDC dc, [NotNull] LandaNexTransaction transaction);
    }
}
