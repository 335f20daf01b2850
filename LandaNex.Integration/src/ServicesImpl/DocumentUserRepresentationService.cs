/*
 * Looks up a document by its string id through IDCCommonCore and turns it into display text with
 * UserTextHelper. CanGetUserRepresentation lets a caller test first. GetUserRepresentation repeats
 * the same check and throws ApplicationException when it fails. Both methods run their work inside
 * IntergationInvoker.Invoke.
 */
using System;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using IService = TelnoVik.GARLENOR.LandaNex.Integration.Services.IService;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl
{
    /// <summary>
    /// Получение текстового представления документа.
    /// </summary>
    [ComVisible(false)]
    public class DocumentUserRepresentationService : IDocumentUserRepresentationService
    {
        public DocumentUserRepresentationService([NotNull] IDCCommonCore dcCommonCore)
        {
            this.dcCommonCore = dcCommonCore;
        }

        /// <summary>
        /// Проверка того, можно ли получить представление документа с данным <paramref name="id"/>.
        /// </summary>
        /// <param name="id">Идентификатор документа</param>
        /// <returns>Можно ли получить представление.</returns>
        public bool CanGetUserRepresentation([NotNull] string id)
        {
            // The document is fetched on every call, so checking first and then calling
            // GetUserRepresentation looks the document up twice.
            return IntergationInvoker.Invoke(() => UserTextHelper.CanDisplay(GetDocumentById(id)));
        }

        [NotNull]
        public string GetUserRepresentation(string id)
        {
            return IntergationInvoker.Invoke(
                () =>
                    {
                        IDocument document = GetDocumentById(id);
                        // Same test as CanGetUserRepresentation, so a false answer there means
                        // this method throws.
                        if (UserTextHelper.CanDisplay(document))
                        {
                            return UserTextHelper.GetText(document);
                        }
                        // The message says a representation cannot be obtained for this document.
                        throw new ApplicationException("Невозможно получить представление для этого документа.");
                    });
        }

        [NotNull]
        public string ServiceName
        {
            get { return "DocumentUserRepresentationService"; }
        }

        private IDocument GetDocumentById(string id)
        {
            // new Guid(id) throws FormatException on a malformed id. Both callers make this call
            // inside Invoke.
            return dcCommonCore.GetDocumentById(new Guid(id));
        }

        private readonly IDCCommonCore dcCommonCore;
    }
}
