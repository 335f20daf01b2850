using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors
{
    /// <summary>
    /// Supplies property converters for the document types it accepts.
    /// </summary>
    public interface IDocumentPropertyExtractor
    {
        /// <summary>
        /// Tells whether this extractor applies to the given document type.
        /// </summary>
        bool IsSuitableFor(Type documentType);

        /// <summary>
        ///     Возвращает карту конвертеров, где ключ - название мета-свойства, значение - указатель на метод,
        ///     реализующий доступ к свойству документа
        /// </summary>
        Dictionary<string, Func<IDocument, object>> Converters { get; }
    }
}
