using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Sfr
{
    /// <summary>
    /// Описывает документ, предназначенный для передачи в СФР.
    /// </summary>
    [ComVisible(false)]
    public interface ISfrReportDocumentDescriptor : IDocumentDescriptor
    {
        /// <summary>
        /// Возвращает имя файла.
        /// </summary>
        string FileName
        {
            // The fields here carry no nullability marks, so callers should allow for null.
            get;
        }

        /// <summary>
        /// Возвращает регистрационный номер.
        /// </summary>
        string SfrRegistrationNumber
        {
            // SfrRegistrationNumber is a string.
            get;
        }

        /// <summary>
        /// Возвращает имя формы.
        /// </summary>
        string FormName
        {
            get;
        }
    }
}
