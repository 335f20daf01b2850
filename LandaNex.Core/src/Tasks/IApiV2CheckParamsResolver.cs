using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    // Данный интерфейс необходим из-за того, что при передаче определенных настроек необходимо, чтобы
    // значения учитывались конкретным сервером
    public interface IApiV2CheckParamsResolver
    {
        /// <summary>
        /// Returns check parameters for a container type so the target server can apply its own
        /// values.
        /// </summary>
        CheckParamsCollection GetConstantsFor([NotNull] Type tDCType);
    }
}
