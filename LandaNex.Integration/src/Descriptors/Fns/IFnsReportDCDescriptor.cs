using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Fns
{
    /// <summary>
    /// Описывает пакет, предназначенный для передачи в ФНС.
    /// </summary>
    [ComVisible(false)]
    public interface IFnsReportDCDescriptor : IDCDescriptor
    {
        /// <summary>
        ///     Код налогового органа
        /// </summary>
        IInspectionDescriptor Inspection
        {
            // Inspection may be null.
            [CanBeNull]
            get;
        }

        /// <summary>
        /// Код территориального налогового органа.
        /// </summary>
        IInspectionDescriptor TerritorialInspection
        {
            // TerritorialInspection is a separate inspection and may also be null.
            [CanBeNull]
            get;
        }

    }
}
