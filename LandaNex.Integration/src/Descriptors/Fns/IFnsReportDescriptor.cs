using System;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Fns
{
    /// <summary>
    /// Описывает отчет, предназначенный для передачи в ФНС.
    /// </summary>
    [ComVisible(false)]
    public interface IFnsReportDescriptor : IDocumentDescriptor
    {
        /// <summary>
        /// Возвращает ИНН.
        /// </summary>
        string Inn
        {
            // Inn and Kpp are strings, so any leading zeros are kept.
            [NotNull]
            get;
        }

        /// <summary>
        /// Возвращает КПП.
        /// </summary>
        string Kpp
        {
            [NotNull]
            get;
        }

        /// <summary>
        /// Возвращает полное наименование.
        /// </summary>
        string FullName
        {
            // FullName may be null.
            [CanBeNull]
            get;
        }

        /// <summary>
        /// IdPol is never null.
        /// </summary>
        string IdPol
        {
            [NotNull]
            get;
        }

        /// <summary>
        /// Возвращает имя формы.
        /// </summary>
        string FormName
        {
            // FormName may be null.
            [CanBeNull]
            get;
        }

        /// <summary>
        /// Возвращает начало отчетного периода.
        /// </summary>
        DateTime ReportingPeriodStart
        {
            // The period start and finish are non-nullable DateTime values.
            get;
        }

        /// <summary>
        /// Возвращает конец отчетного периода.
        /// </summary>
        DateTime ReportingPeriodFinish
        {
            get;
        }

        /// <summary>
        /// Knd, PrizVidDok and FormNameFromKnd may each be null independently.
        /// </summary>
        string Knd
        {
            [CanBeNull]
            get;
        }

        string PrizVidDok
        {
            [CanBeNull]
            get;
        }

        string FormNameFromKnd
        {
            [CanBeNull]
            get;
        }
    }
}
