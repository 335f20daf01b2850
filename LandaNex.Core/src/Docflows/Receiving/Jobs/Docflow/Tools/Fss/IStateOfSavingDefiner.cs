/*
 * Tells whether a transaction is fully saved, given the Ids of documents already saved as a
 * HashSet, which allows fast membership checks.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Fss
{
    public interface IStateOfSavingDefiner
    {
        bool IsFullySaved([NotNull] LandaNexTransaction transaction, [NotNull] HashSet<Guid> savedDocumentsIds);
    }
}
