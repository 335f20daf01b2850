using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    /// <summary>
    /// Keeps one preview object per document, keyed by the document id.
    /// </summary>
    public interface IReportContentPreviewManager
    {
        /// <summary>
        /// Сохраняет и привязывает <see cref="IReportContentPreview"/> к документу
        /// </summary>
        /// <param name="document">Документ, к которому будет привязан</param>
        [NotNull]
        IReportContentPreview SaveOrUpdate([NotNull] IDocument document);

        /// <summary>
        /// Ищет объект по Id документа
        /// </summary>
        [CanBeNull]
        IReportContentPreview Find(Guid id);

        /// <summary>
        /// Удаляет сам объект и его привязку к файлу
        /// </summary>
        void Remove(Guid id);
    }
}
