using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.NeedUpdate.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.NeedUpdate
{
    public interface INeedUpdateClient
    {
        /// <summary>
        /// GET {v1}/need-update?version=1.2.3.4: whether this version must be updated.
        /// </summary>
        [NotNull]
        NeedUpdateDTO Get([NotNull] Version version);
    }
}
