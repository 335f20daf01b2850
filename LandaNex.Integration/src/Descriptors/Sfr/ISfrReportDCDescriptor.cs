using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Sfr
{
    /// <summary>
    /// Описывает пакет, предназначенный для передачи в СФР.
    /// </summary>
    [ComVisible(false)]
    public interface ISfrReportDCDescriptor : IDCDescriptor
    {
        /// <summary>
        /// Возвращает инспекцию.
        /// </summary>
        IInspectionDescriptor Inspection
        {
            // Inspection may be null.
            [CanBeNull]
            get;
        }
    }
}
