/*
 * Exception that wraps a cause under a fixed message about failing to load a generated
 * transaction.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Exceptions
{
    public class ExternPackageLoadException : Exception
    {
        public ExternPackageLoadException(Exception exception)
            : base("Не удалось загрузить сгенерированную транзакцию", exception)
        {
        }
    }
}
