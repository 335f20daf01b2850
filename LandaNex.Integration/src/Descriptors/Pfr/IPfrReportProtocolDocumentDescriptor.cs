using System;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Pfr
{
    /// <summary>
    /// Описывает документ Протокол ответа на пакет, отправляемый в ПФР.
    /// </summary>
    [ComVisible(false)]
    public interface IPfrReportProtocolDocumentDescriptor : IDocumentDescriptor
    {
        /// <summary>
        /// Возвращает дату отправки
        /// </summary>
        DateTime SendDateTime
        {
            // SendDateTime is non-nullable.
            get;
        }

        /// <summary>
        /// Возвращает признак положительного ответа
        /// </summary>
        bool IsAffirmative
        {
            // IsAffirmative is true for a positive response.
            get;
        }
    }
}
