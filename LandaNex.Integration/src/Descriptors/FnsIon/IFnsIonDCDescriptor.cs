using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.FnsIon
{
    /// <summary>
    /// Описывает пакет, предназначенный для передачи в ФНС.
    /// </summary>
    [ComVisible(false)]
    public interface IFnsIonDCDescriptor : IDCDescriptor
    {
        /// <summary>
        ///     Код налогового органа
        /// </summary>
        IInspectionDescriptor Inspection { get; }
    }
}
