/*
 * Builds CryptService instances that share one crypt factory and one certificate helper. Whether
 * streaming is allowed comes either straight from a bool or from an IDC's DCType.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Helpers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport
{
    public class CryptServiceFactory : ICryptServiceFactory
    {
        public CryptServiceFactory([NotNull] ICryptFactory cryptFactory, [NotNull] ICertificateHelper certificateHelper)
        {
            this.cryptFactory = cryptFactory ?? throw new ArgumentNullException("cryptFactory");
            this.certificateHelper = certificateHelper ?? throw new ArgumentNullException("certificateHelper");
        }

        public ICryptService Create(IDC dc)
        {
            if (dc == null)
            {
                throw new ArgumentNullException("dc");
            }
            // Streaming is allowed only when dc.DCType equals DCType.Fns; any other type gets a
            // service that works only in memory.
            return Create(dc.DCType == DCType.Fns);
        }

        public ICryptService Create(bool tryUseStreaming)
        {
            // Each call returns a new CryptService with its own empty cache, so crypt objects are
            // not shared between services created here.
            return new CryptService(cryptFactory, certificateHelper, tryUseStreaming);
        }

        private readonly ICryptFactory cryptFactory;
        private readonly ICertificateHelper certificateHelper;
    }
}
