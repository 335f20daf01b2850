using System;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.FnsIon
{
    /// <summary>
    /// Hidden from COM. ReceiveDateTime is non-nullable.
    /// </summary>
    [ComVisible(false)]
    public interface IFnsIonRequestAckDocumentDescriptor : IDocumentDescriptor
    {
        /// <summary>
        /// Возвращает имя файла квитанции о приеме запроса
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// Возвращает дату получения запроса
        /// </summary>
        DateTime ReceiveDateTime { get; }
    }
}
