using System;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Pfr
{
    /// <summary>
    /// Описывает документ Квитанция о приеме.
    /// </summary>
    [ComVisible(false)]
    public interface IPfrReportAckDocumentDescriptor : IDocumentDescriptor
    {
        /// <summary>
        /// Возвращает дату получения ПФР.
        /// </summary>
        DateTime ReceiveDateTime
        {
            // The NotNull mark sits on a DateTime value, which cannot be null anyway.
            [NotNull]
            get;
        }
    }
}
