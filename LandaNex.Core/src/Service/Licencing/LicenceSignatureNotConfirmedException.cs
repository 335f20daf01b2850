/*
 * Signals that a licence entry's signature is missing or does not verify. The message includes the
 * entry name.
 */
using System;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Licencing
{
    internal class LicenceSignatureNotConfirmedException : ApplicationException
    {
        public LicenceSignatureNotConfirmedException([NotNull] string entryName)
            : base("Ошибка при проверке лицензии: подпись не соответствует содержимому или отсутствует (" + entryName + ").")
        {
        }
    }
}
