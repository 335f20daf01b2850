using System;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors
{
    /// <summary>
    /// Описывает информацию о дефекте пакета.
    /// </summary>
    [ComVisible(false)]
    public interface IBadPackageInfoDescriptor : IIdentifiedEntity
    {
        /// <summary>
        /// Возвращает тип пакета.
        /// </summary>
        string PackageType
        {
            [NotNull]
            get;
        }


        /// <summary>
        /// Возвращает время создания пакета.
        /// </summary>
        DateTime PackageTime
        {
            // PackageTime is when the package was created. AttemptTime below is the last transfer
            // attempt.
            get;
        }

        /// <summary>
        /// Возвращает данные об ошибке.
        /// </summary>
        string ErrorData
        {
            // ErrorData and ErrorMessage are never null, so they can be shown without a null
            // check.
            [NotNull]
            get;
        }

        /// <summary>
        /// Возвращает сообщение об ошибке.
        /// </summary>
        string ErrorMessage
        {
            [NotNull]
            get;
        }


        /// <summary>
        /// Возвращает время последней попытки передачи пакета.
        /// </summary>
        DateTime AttemptTime
        {
            // Non-nullable, so every failed package record carries an attempt time.
            get;
        }
    }
}
