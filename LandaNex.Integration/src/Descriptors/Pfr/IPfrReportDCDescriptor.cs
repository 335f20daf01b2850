using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Pfr
{
    /// <summary>
    /// Описывает пакет, предназначенный для передачи в ПФР.
    /// </summary>
    [ComVisible(false)]
    public interface IPfrReportDCDescriptor : IDCDescriptor
    {
        /// <summary>
        /// Возвращает отделение ПФР
        /// </summary>
        IInspectionDescriptor Inspection
        {
            // Inspection may be null.
            [CanBeNull]
            get;
        }
        /// <summary>
        /// Тип формы отчётности
        /// </summary>
         string FormType {
            // FormType may be null.
            [CanBeNull]
            get;           
         }

        /// <summary>
        /// Тип корректировки
        /// </summary>
        string CorrectionType {
            // CorrectionType may be null.
            [CanBeNull]
            get;
        }
    }
}
