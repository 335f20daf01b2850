/*
 * Exception raised when an ION request is not in the Actual format.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion
{
    public class FnsIonOldFormatException : Exception
    {
        /// <summary>
        /// Same text as the exception's own message without its first sentence.
        /// </summary>
        public const string ErrorMessage = "Файл запроса должен быть подготовлен в соответствии с форматом, утвержденным приказом ФНС России от 04.04.2017 N ММВ-7-6/283@.";

        public FnsIonOldFormatException()
            : base("Устаревший формат запроса. Файл запроса должен быть подготовлен в соответствии с форматом, утвержденным приказом ФНС России от 04.04.2017 N ММВ-7-6/283@.")
        {
        }
    }
}
