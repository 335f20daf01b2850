using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.FnsIon
{
    /// <summary>
    /// Hidden from COM.
    /// </summary>
    [ComVisible(false)]
    public interface IFnsIonProtocolDocumentDescriptor : IDocumentDescriptor
    {
        /// <summary>
        /// Возвращает имя файла протокола в ЭЦ
        /// </summary>
        string FileName { get; }
    }
}
