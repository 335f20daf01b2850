/*
 * Wraps an ICryptService so that each signature it produces is verified at once, with the same
 * service and cryptography type, before it is returned. SignData and GetAttachedSignature both run
 * their sign-then-verify pair inside TrySign. TrySign logs the attempt and rewraps private-key and
 * wrong-signature failures with a description of the signing certificate.
 */
using System;
using JetBrains.Annotations;
using log4net;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport
{
    public class TrustworthySignCryptService : ITrustworthySignCryptService
    {
        public TrustworthySignCryptService([NotNull] ICryptService cryptService, [NotNull] ICertificateText certificateText)
        {
            this.cryptService = cryptService ?? throw new ArgumentNullException("cryptService");
            this.certificateText = certificateText ?? throw new ArgumentNullException("certificateText");
        }

        public IDataWithSize SignData(LandaNexCryptographyType cryptographyType, byte[] content, Certificate signCertificate)
        {
            return SignData(cryptographyType, new MemoryData(content), signCertificate);
        }
        
        public IDataWithSize SignData(LandaNexCryptographyType cryptographyType, IData content, Certificate signCertificate)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content");
            }
            if (signCertificate == null)
            {
                throw new ArgumentNullException("signCertificate");
            }
            // The same content object is read twice, once to sign and once to verify, so an IData
            // passed here must be readable again after the first pass.
            return TrySign(() =>
                           {
                               var result = cryptService.SignData(cryptographyType, content, signCertificate);
                               // The certificates returned by verification are discarded; only an
                               // exception raised by VerifySignatures changes the outcome.
                               cryptService.VerifySignatures(cryptographyType, content, result);
                               return result;
                           }, signCertificate);
        }

        public IDataWithSize GetAttachedSignature(LandaNexCryptographyType cryptographyType, byte[] content, Certificate signCertificate)
        {
            return GetAttachedSignature(cryptographyType, new MemoryData(content), signCertificate);
        }
        
        public IDataWithSize GetAttachedSignature(LandaNexCryptographyType cryptographyType, IData content, Certificate signCertificate)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content");
            }
            if (signCertificate == null)
            {
                throw new ArgumentNullException("signCertificate");
            }
            return TrySign(() =>
                           {
                               var result = cryptService.GetAttachedSignature(cryptographyType, content, signCertificate);
                               // The attached signature is verified on its own, without the
                               // original content, because it is passed as the only data argument.
                               cryptService.VerifyAttachedSignature(cryptographyType, result);
                               return result;
                           }, signCertificate);
        }

        /// <summary>
        /// Other exception types pass through unchanged. The two caught types are rethrown as new
        /// exceptions of the same type whose message adds the certificate description, with the
        /// original kept as the inner exception.
        /// </summary>
        private T TrySign<T>(Func<T> sign, Certificate certificate)
        {
            // The description is built once, before the attempt, so the same text appears in the
            // start log line and in any error.
            var certificateAsString = ToString(certificate);
            logger.Info($"Trying to sign. '{certificateAsString}'");
            try
            {
                return sign();
            }
            catch (PrivateKeyNotFoundException exception)
            {
                logger.Error($"Private key not found. '{certificateAsString}'", exception);
                throw new PrivateKeyNotFoundException($"Не найден закрытый ключ. {certificateAsString}", exception);
            }
            catch (WrongSignaturesException exception)
            {
                logger.Error($"Wrong signatures. '{certificateAsString}'", exception);
                throw new WrongSignaturesException($"Сформирована некорректная подпись. {certificateAsString}", exception);
            }
            finally
            {
                // Runs on success and on failure alike, so "Signing complete" does not mean a
                // signature was made.
                logger.Info("Signing complete");
            }
        }

        private string ToString(Certificate certificate)
        {
            // This text differs from CryptService's certificate description: it uses the
            // certificate Name and the ICertificateText organization info.
            return $"[Certificate. Name: '{certificate.Name}', SerialNumber: '{certificate.SerialNumber}', OrganizationInfo: '{certificateText.GetOrganizationInfo(certificate)}']";
        }

        private static readonly ILog logger = LogManager.GetLogger("Crypt");
        private readonly ICryptService cryptService;
        private readonly ICertificateText certificateText;
    }
}
