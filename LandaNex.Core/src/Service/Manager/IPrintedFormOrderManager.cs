using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

using System;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IPrintedFormOrderManager
    {
        /// <summary>
        /// Создает задание на печать и помещает его в сессию
        /// </summary>
        [NotNull]
        PrintedFormOrder Create(Guid taskId, [NotNull] IAccount account, [NotNull] IDC dc, [NotNull] IDocument document);

        /// <summary>
        /// Возвращает задачу по id
        /// </summary>
        [CanBeNull]
        PrintedFormOrder Find(Guid orderId);

        /// <summary>
        /// Обновляет статус
        /// </summary>
        void SetStatus(Guid orderId, PrintStatus printStatus);

        /// <summary>
        /// Возвращает задачи для документов со статусом или Completed или Printing для указанного аккаунта
        /// </summary>
        [NotNull]
        IList<PrintedFormOrder> GetExecutingAndCompleted([NotNull] IAccount account);

        /// <summary>
        /// Возвращает все задачи для документа
        /// </summary>
        [NotNull]
        IList<PrintedFormOrder> GetAllForDocument([NotNull] IDocument document);

        /// <summary>
        /// Удаляет все задания для документа
        /// </summary>
        void RemoveAllForDocument([NotNull] IDocument document);
    }
}
