/*
 * Creates TrustworthySignCryptService instances, each wrapping a new ICryptService obtained from
 * the crypt service factory with the requested streaming setting.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport
{
    public class TrustworthySignCryptServiceFactory : ITrustworthySignCryptServiceFactory
    {
        public TrustworthySignCryptServiceFactory([NotNull] ICryptServiceFactory cryptServiceFactory, [NotNull] ICertificateText certificateText)
        {
            this.cryptServiceFactory = cryptServiceFactory ?? throw new ArgumentNullException("cryptServiceFactory");
            this.certificateText = certificateText ?? throw new ArgumentNullException("certificateText");
        }

        public ITrustworthySignCryptService Create(bool tryUseStreaming)
        {
            // Every call builds a new inner service, while the one ICertificateText is shared by
            // all the services created here.
            return new TrustworthySignCryptService(cryptServiceFactory.Create(tryUseStreaming), certificateText);
        }

        private readonly ICryptServiceFactory cryptServiceFactory;
        private readonly ICertificateText certificateText;
    }
}
