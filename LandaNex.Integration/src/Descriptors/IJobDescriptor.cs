using System;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors
{
    /// <summary>
    /// Описывает задание.
    /// </summary>
    [ComVisible(false)]
    public interface IJobDescriptor : IIdentifiedEntity
    {
        /// <summary>
        /// Возвращает ссылку на деловой пакет или null, если задание выполняется не в контексте ДП.
        /// </summary>
        IDCDescriptor DCDescriptor
        {
            // Null when the job runs outside a business package.
            [CanBeNull]
            get;
        }

        /// <summary>
        /// Возвращает описание задания.
        /// </summary>
        string Text
        {
            [NotNull]
            get;
        }

        /// <summary>
        /// Возвращает статус задания.
        /// </summary>
        string Status
        {
            // Status is never null, even for a job that has not started.
            [NotNull]
            get;
        }

        /// <summary>
        /// Возвращает true, если задание можно повторить.
        /// </summary>
        bool CanRetry
        {
            // CanRetry, CanCancel and CanSkip are separate flags, so more than one can be true at
            // once.
            get;
        }

        /// <summary>
        /// Возвращает true, если задание можно отменить.
        /// </summary>
        bool CanCancel
        {
            get;
        }

        /// <summary>
        /// Возвращает true, если задание можно проигнорировать.
        /// </summary>
        bool CanSkip
        {
            get;
        }

        /// <summary>
        /// Возвращает ошибку, возникшую при выполнении задания.
        /// </summary>
        Exception Exception
        {
            // Null unless the job ended with an error.
            [CanBeNull]
            get;
        }
    }
}
