using System.Collections.Generic;
using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Tasks.DCRequisites;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    /// <summary>
    /// Из реквизитов формирует Requisites, который необходим для автоматической настройки маршрутизации
    /// </summary>
    public interface IDocflowRequisitesFactory
    {
        /// <summary>
        /// Never returns null.
        /// </summary>
        [NotNull]
        Requisites CreateFor([NotNull] IEnumerable<DCRequisite> dcRequisites);
    }
}
