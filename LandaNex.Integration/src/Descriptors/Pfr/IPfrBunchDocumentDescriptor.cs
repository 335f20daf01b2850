using System;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Pfr
{
    /// <summary>
    /// Описывает документ Пачка.
    /// </summary>
    [ComVisible(false)]
    public interface IPfrBunchDocumentDescriptor : IDocumentDescriptor
    {

        /// <summary>
        /// Возвращает имя файла.
        /// </summary>
        [NotNull]
        string FileName
        {
            // FileName is never null.
            get;
        }
        
        /// <summary>
        /// Регистрационный номер
        /// </summary>
        [NotNull]
        string RegistrationNumber 
        {
            // RegistrationNumber is never null.
            get;
        }


        /// <summary>
        /// Идентификатор формы отчётности
        /// </summary>
        [NotNull]
        string FormName
        {
            // FormName is never null.
            get;
        }


        /// <summary>
        /// Тип корректировки
        /// </summary>
        [CanBeNull]
        string CorrectionType
        {
            // CorrectionType may be null.
            get;
        }


        /// <summary>
        /// Начало отчетного периода
        /// </summary>
        [CanBeNull]
        DateTime? ReportingPeriodBegin
        {
            // Nullable, so the period start can be absent.
            get;
        }

        /// <summary>
        /// Конец отчетного периода
        /// </summary>
        [CanBeNull]
        DateTime? ReportingPeriodEnd
        {
            // Nullable, so the period end can be absent.
            get;
        }

        /// <summary>
        /// Тип формы отчетного периода
        /// </summary>
        [CanBeNull]
        string FormType
        {
            // FormType may be null.
            get;
        }

        /// <summary>
        /// Порядковый номер пачки в ДП
        /// </summary>
        int BatchNumber
        {
            // BatchNumber is the sequence number of this bunch within its package.
            get;
        }

        /// <summary>
        /// Код типа пачки
        /// </summary>
        [CanBeNull]
        string BunchType
        {
            // BunchType may be null.
            get;
        }


    }
}
