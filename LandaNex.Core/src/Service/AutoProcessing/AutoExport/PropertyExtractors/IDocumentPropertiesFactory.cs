using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors
{
    using TelnoVik.GARLENOR.LandaNex.Core.Data;

    /// <summary>
    ///     Фабрика
    /// </summary>
    public interface IDocumentPropertiesFactory
    {
        /// <summary>
        ///     Возвращает <see cref="IDocumentProperties" /> для указанного документа
        /// </summary>
        IDocumentProperties GetPropertiesFor(IDocument document);

        /// <summary>
        ///     Возвращает <see cref="IDocumentProperties" /> для типа документа
        /// </summary>
        IDocumentProperties GetPropertiesFor(Type documentType);
    }
}
