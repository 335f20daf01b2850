/*
 * Builds document signers on demand. Each Create call asks the sign/crypt service factory for a
 * new service, passing along the streaming preference, and wraps it in a new DocumentSigner. Every
 * signer made by one factory shares the same certificate manager and signatures manager.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
	public class DocumentSignerFactory : IDocumentSignerFactory
	{
		public DocumentSignerFactory([NotNull] ITrustworthySignCryptServiceFactory signCryptServiceFactory, [NotNull] ICertificateManager certificateManager, [NotNull] ISignaturesManager signaturesManager)
		{
			this.signCryptServiceFactory = signCryptServiceFactory ?? throw new ArgumentNullException(nameof(signCryptServiceFactory));
			this.certificateManager = certificateManager ?? throw new ArgumentNullException(nameof(certificateManager));
			this.signaturesManager = signaturesManager ?? throw new ArgumentNullException(nameof(signaturesManager));
		}

		/// <summary>
		/// The flag is only forwarded to the sign/crypt service factory, so whether streaming is
		/// actually used is decided there.
		/// </summary>
		public IDocumentSigner Create(bool tryUseStreaming)
		{
			return new DocumentSigner(signCryptServiceFactory.Create(tryUseStreaming), certificateManager, signaturesManager);
		}

		private readonly ITrustworthySignCryptServiceFactory signCryptServiceFactory;
		private readonly ICertificateManager certificateManager;
		private readonly ISignaturesManager signaturesManager;
	}
}
