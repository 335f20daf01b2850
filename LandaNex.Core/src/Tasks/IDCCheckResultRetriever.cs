/*
 * Fetches the results of a CheckTask for a DC and saves them, using the supplied V2 checker.
 */
using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2;
using KE.API.ExternDocflowServiceV2.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    /// <summary>
    /// Получает результаты проверки ДЦ
    /// </summary>
    public interface IDCCheckResultRetriever<in TDC>
        where TDC : IDCWithMainDocument
    {
        /// <summary>
        /// Callers that omit changeReadState pass false. The checker argument carries no
        /// nullability annotation.
        /// </summary>
        void LoadAndSave([NotNull] TDC dc, [NotNull] CheckTask checkTask, IExternDocflowApiV2Checker apiV2Checker, bool changeReadState = false);
    }
}
