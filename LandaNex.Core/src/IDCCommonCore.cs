using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    /// <summary>
    /// Operations on DCs that apply to every DC type: removal, archiving, read state and lookups.
    /// </summary>
    public interface IDCCommonCore
    {
        /// <summary>
        /// Call this before RemoveDC, which is not documented as doing the check itself.
        /// </summary>
        bool CanRemoveDC(IDC dc);

        /// <summary>
        ///     Удаляет ДО из БД KE
        /// </summary>
        void RemoveDC(IDC dc);

        /// <summary>
        ///     Отправляет документ в архив
        /// </summary>
        void MoveToArchive(IList<Guid> dcIds);

        /// <summary>
        ///     Извлекает документ из архива
        /// </summary>
        void MoveFromArchive(IList<Guid> dcIds);

        /// <summary>
        ///     Устанавливает новое состояние документа - Прочитан/Не Прочитан
        /// </summary>
        void ChangeReadState(bool isRead, IList<Guid> dcIds);

        /// <summary>
        ///     Ищет ДО в БД KE по переданному идентификатору
        /// </summary>
        /// <param name="dcId">Идентификатор ДО</param>
        /// <returns>Ссылка на найденный элемент или null</returns>
        [CanBeNull]
        IDC FindDC(Guid dcId);

        /// <summary>
        ///     Возвращает ДО из БД KE по переданному идентификатору
        /// </summary>
        /// <param name="dcId">Идентификатор ДО</param>
        /// <returns>Ссылка на найденный элемент</returns>
        [NotNull]
        IDC GetDC(Guid dcId);

        /// <summary>
        ///     Возвращает количество ДО в БД KE
        /// </summary>
        int GetTotalCount();

        /// <summary>
        ///     Возвращает порцию ДО из БД KE
        /// </summary>
        [NotNull]
        IDC[] GetDCPortion(int start, int count);

        /// <summary>
        ///     Ищет документ с переданным идентификатором
        /// </summary>
        /// <param name="id">Идентификатор документа</param>
        /// <returns>Ссылка на найденный документ</returns>
        [CanBeNull]
        IDocument FindDocumentById(Guid id);

        /// <summary>
        ///     Возвращает документ с переданным идентификатором
        /// </summary>
        /// <param name="id">Идентификатор документа</param>
        /// <returns>Ссылка на найденный документ</returns>
        [NotNull]
        IDocument GetDocumentById(Guid id);

        /// <summary>
        /// The list holds DC, which is not IDC. The result is not marked for null, and ids that are
        /// not found are not said to be reported.
        /// </summary>
        IList<DC> FindDCs(IList<Guid> dcIds);
    }
}
