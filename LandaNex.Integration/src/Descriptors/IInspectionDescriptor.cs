using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors
{

    /// <summary>
    /// / Описывает налоговую инспекцию.
    /// </summary>
    [ComVisible(false)] 
    public interface IInspectionDescriptor : IIdentifiedEntity
    {
        /// <summary>
        /// Вернуть код налоговой инспекции
        /// </summary>
        [NotNull] string InspectionCode { get;  }
    }
}
