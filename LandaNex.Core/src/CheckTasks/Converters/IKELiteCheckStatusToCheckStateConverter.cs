/*
 * Contract mapping a LandaNexCheckStatus value to a check state string. The returned string is
 * annotated as never null.
 */
using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters
{
    public interface IKELiteCheckStatusToCheckStateConverter
    {
        [NotNull]
        string Convert(LandaNexCheckStatus checkStatus);
    }
}
