using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.FnsIon
{
    /// <summary>
    /// Hidden from COM.
    /// </summary>
    [ComVisible(false)]
    public interface IFnsIonResponseDocumentDescriptor : IDocumentDescriptor
    {
        /// <summary>
        /// Возвращает имя файла ответа на запрос
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// ResponseDocumentType is separate from the DocumentType inherited from the base
        /// descriptor.
        /// </summary>
        string ResponseDocumentType { get; }
    }
}
