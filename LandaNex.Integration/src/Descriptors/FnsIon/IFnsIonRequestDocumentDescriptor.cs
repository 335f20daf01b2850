using System;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.FnsIon
{
    /// <summary>
    /// The request fields have no nullability marks, so callers should allow for null strings.
    /// </summary>
    [ComVisible(false)]
    public interface IFnsIonRequestDocumentDescriptor : IDocumentDescriptor
    {
        /// <summary>
        /// Возвращает имя файла запроса на обработку
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// Возвращает код ИФНС
        /// </summary>
        string IFnsCode { get; }

        /// <summary>
        /// Возвращает ИНН
        /// </summary>
        string Inn { get; }

        /// <summary>
        /// Kpp is a string, which keeps any leading zeros.
        /// </summary>
        string Kpp { get; }

        /// <summary>
        /// Возвращает дату создания
        /// </summary>
        DateTime CreateDate { get; }

        /// <summary>
        /// Возвращает Id файла
        /// </summary>
        string FileId { get; }

        /// <summary>
        /// Возвращает начало периода
        /// </summary>
        DateTime BeginPeriod { get; }

        /// <summary>
        /// Возвращает окончание периода
        /// </summary>
        DateTime EndPeriod { get; }

        /// <summary>
        /// OrganizationTitle is a string with no nullability mark.
        /// </summary>
        string OrganizationTitle { get;  }

        string ResponseFormat { get;  }

        /// <summary>
        /// ServiceId is numeric, and ServiceDescription is its text.
        /// </summary>
        int ServiceId { get; }
        string ServiceDescription { get; }
    }
}
