/*
 * A docflow collection that is filled with Put and read back by enumeration, since it extends
 * IEnumerable<LandaNexDocflow>.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.Sets
{
    public interface IKELiteDocflowsSet : IEnumerable<LandaNexDocflow>
    {
        void Put([NotNull] LandaNexDocflow docflow);
    }
}
