using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors
{
    /// <summary>
    /// Описывает деловой пакет.
    /// </summary>
    [ComVisible(false)]
    public interface IDCDescriptor : IIdentifiedEntity
    {
        /// <summary>
        /// Вернуть документы, входящие в ДП
        /// </summary>
        [NotNull]
        ICollection<IDocumentDescriptor> GetDocuments();

        /// <summary>
        /// Вернуть организацию-отправителя
        /// </summary>
        [CanBeNull]
        IOrganizationDescriptor Organization
        {
            // May be null, so check it before reading the organization's Inn or Kpp.
            get;
        }
        /// <summary>
        /// Возвращает идентификатор типа делового пакета.
        /// </summary>
        string DCType
        {
            // DCType and Status are never null.
            [NotNull]
            get;
        }

        /// <summary>
        /// Возвращает имя статуса.
        /// </summary>
        string Status
        {
            [NotNull]
            get;
        }

        /// <summary>
        /// Возвращает true, если ДП перемещен в архив.
        /// </summary>
        bool IsArchived
        {
            // IsArchived is changed by IDCManageService.MoveToArchive and MoveFromArchive.
            get;
        }

        /// <summary>
        /// Возвращает true, если ДП просмотрен.
        /// </summary>
        bool IsRead
        {
            get;
        }

        /// <summary>
        /// Возвращает время создания.
        /// </summary>
        DateTime CreateTime
        {
            // CreateTime is always present, while SendTime below is nullable.
            get;
        }

        /// <summary>
        /// Возвращает время отправки.
        /// </summary>
        DateTime? SendTime
        {
            // Null when the package has no send time.
            [CanBeNull]
            get;
        }

        /// <summary>
        /// Найти все документы указанного типа
        /// </summary>
        /// <param name="documentType">Код типа</param>
        [NotNull]
        ICollection<IDocumentDescriptor> FindDocumentsByType([NotNull] string documentType);

        /// <summary>
        /// Найти документ по его идентификатору
        /// </summary>
        /// <param name="documentId">Идентификатор документа</param>
        [CanBeNull]
        IDocumentDescriptor FindDocumentById([NotNull] string documentId);
    }
}
