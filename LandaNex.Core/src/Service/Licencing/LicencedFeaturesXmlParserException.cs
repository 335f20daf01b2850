/*
 * Wraps any failure while reading the features XML, keeping the original exception as the inner
 * exception.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Licencing
{
    internal class LicencedFeaturesXmlParserException : ApplicationException
    {
        public LicencedFeaturesXmlParserException(Exception innerException)
            : base("Ошибка при извлечении информации о лицензии.", innerException)
        {
        }
    }
}
