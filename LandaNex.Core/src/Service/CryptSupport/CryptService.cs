/*
 * Runs encryption, decryption, signing, attached signing and signature verification for a given
 * cryptography type, and logs each step and the certificates involved. Every public overload that
 * takes a byte array wraps it in MemoryData and forwards to its IData twin, which checks the
 * arguments and does the logging. Encrypt, Decrypt, SignData and VerifySignatures go through
 * Process or VerifySignaturesInternal. Those two get a CryptTuple for the type from the cache and
 * use the stream-based crypt when streaming is allowed and available; otherwise they read the
 * whole content into memory. The attached-signature methods always work in memory.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using log4net;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Caching;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Helpers;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport
{
    public class CryptService : ICryptService
    {
        /// <summary>
        /// tryUseStreaming only permits streaming; MustUseSteaming also requires the crypt made for
        /// a type to implement IStreamCrypt.
        /// </summary>
        public CryptService([NotNull] ICryptFactory cryptFactory, [NotNull] ICertificateHelper certificateHelper, bool tryUseStreaming)
        {
            this.cryptFactory = cryptFactory ?? throw new ArgumentNullException("cryptFactory");
            this.certificateHelper = certificateHelper ?? throw new ArgumentNullException("certificateHelper");
            this.tryUseStreaming = tryUseStreaming;
            // The cache belongs to this instance, so crypt objects built by cryptFactory are
            // reused only across calls on the same CryptService.
            cache = new MemoryCache<LandaNexCryptographyType, CryptTuple>(null);
        }

        public IDataWithSize Encrypt(LandaNexCryptographyType cryptographyType, byte[] content, Certificate recipientsCertificate, string informationToLog)
        {
            return Encrypt(cryptographyType, new MemoryData(content), recipientsCertificate, informationToLog);
        }
        
        public IDataWithSize Encrypt(LandaNexCryptographyType cryptographyType, IData content, Certificate recipientsCertificate, string informationToLog)
        {
            // The single certificate is checked here because wrapping it first would give a
            // one-element array holding null, which the array overload's null check does not
            // catch.
            if (recipientsCertificate == null)
            {
                throw new ArgumentNullException("recipientsCertificate");
            }
            return Encrypt(cryptographyType, content, new[] {recipientsCertificate}, informationToLog);
        }

        public IDataWithSize Encrypt(LandaNexCryptographyType cryptographyType, byte[] content, Certificate[] recipientsCertificates, string informationToLog)
        {
            return Encrypt(cryptographyType, new MemoryData(content), recipientsCertificates, informationToLog);
        }
        
        public IDataWithSize Encrypt(LandaNexCryptographyType cryptographyType, IData content, Certificate[] recipientsCertificates, string informationToLog)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content");
            }
            if (recipientsCertificates == null)
            {
                throw new ArgumentNullException("recipientsCertificates");
            }
            // informationToLog appears only in this log line and has no effect on the encryption
            // itself.
            logger.Info($"Starting to encrypt content. CryptographyType: '{cryptographyType}'. Other information: '{informationToLog}'");
            logger.Info("Certificates for encryption:");
            // Each recipient is logged on its own line, which calls certificateHelper twice per
            // certificate.
            LogCertificatesInformation(recipientsCertificates);
            // Both delegates capture the same recipients array, and Process runs exactly one of
            // them, chosen by MustUseSteaming, so the recipient set is the same in either mode.
            var dataWithSize = Process(cryptographyType, content,
                                       (crypt, bytes) => crypt.Encrypt(bytes, recipientsCertificates),
                                       (crypt, inputStream, outputStream) => crypt.Encrypt(inputStream, outputStream, recipientsCertificates));
            logger.Info("Content encrypting complete");
            return dataWithSize;
        }

        public IDataWithSize Decrypt(LandaNexCryptographyType cryptographyType, byte[] content, Certificate recipientsCertificate)
        {
            return Decrypt(cryptographyType, new MemoryData(content), recipientsCertificate);
        }
        
        public IDataWithSize Decrypt(LandaNexCryptographyType cryptographyType, IData content, Certificate recipientsCertificate)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content");
            }
            if (recipientsCertificate == null)
            {
                throw new ArgumentNullException("recipientsCertificate");
            }
            logger.Info($"Starting to decrypt content. CryptographyType: '{cryptographyType}'");
            logger.Info($"Certificate for decryption: {ToString(recipientsCertificate)}");
            var dataWithSize = Process(cryptographyType, content,
                                       (crypt, bytes) => crypt.Decrypt(bytes, recipientsCertificate),
                                       (crypt, inputStream, outputStream) => crypt.Decrypt(inputStream, outputStream, recipientsCertificate));
            logger.Info("Content decrypting complete");
            return dataWithSize;
        }

        public IDataWithSize SignData(LandaNexCryptographyType cryptographyType, byte[] content, Certificate signerCertificate)
        {
            return SignData(cryptographyType, new MemoryData(content), signerCertificate);
        }
        
        public IDataWithSize SignData(LandaNexCryptographyType cryptographyType, IData content, Certificate signerCertificate)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content");
            }
            if (signerCertificate == null)
            {
                throw new ArgumentNullException("signerCertificate");
            }
            logger.Info($"Starting to sign content. CryptographyType: '{cryptographyType}'");
            logger.Info($"Certificate for signature: {ToString(signerCertificate)}");
            var dataWithSize = Process(cryptographyType, content,
                                       (crypt, bytes) => crypt.SignData(bytes, signerCertificate),
                                       (crypt, inputStream, outputStream) => crypt.SignData(inputStream, outputStream, signerCertificate));
            logger.Info("Content signing complete");
            return dataWithSize;
        }

        public Certificate[] VerifySignatures(LandaNexCryptographyType cryptographyType, byte[] content, IData signatures)
        {
            return VerifySignatures(cryptographyType, new MemoryData(content), signatures);
        }
        
        public Certificate[] VerifySignatures(LandaNexCryptographyType cryptographyType, IData content, IData signatures)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content");
            }
            if (signatures == null)
            {
                throw new ArgumentNullException("signatures");
            }
            logger.Info($"Starting to verify signatures. CryptographyType: '{cryptographyType}'");
            // The signer certificates are logged only after verification returns, so nothing about
            // the signers is logged if verification throws.
            var certificates = VerifySignaturesInternal(cryptographyType, content, signatures);
            logger.Info("Certificates in signatures:");
            LogCertificatesInformation(certificates);
            logger.Info("Signatures verifying complete");
            return certificates;
        }

        public IDataWithSize GetAttachedSignature(LandaNexCryptographyType cryptographyType, byte[] content, Certificate signerCertificate)
        {
            return GetAttachedSignature(cryptographyType, new MemoryData(content), signerCertificate);
        }
        
        public IDataWithSize GetAttachedSignature(LandaNexCryptographyType cryptographyType, IData content, Certificate signerCertificate)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content");
            }
            if (signerCertificate == null)
            {
                throw new ArgumentNullException("signerCertificate");
            }
            logger.Info($"Starting to attach signature. CryptographyType: '{cryptographyType}'");
            logger.Info($"Certificate for signature: {ToString(signerCertificate)}");
            // Unlike SignData, this path never streams, even when tryUseStreaming is set, because
            // it uses only cryptTuple.Crypt; the whole content is loaded into a byte array first.
            logger.Info("Processing cryptographic operation in memory");
            var cryptTuple = GetCryptTuple(cryptographyType);
            var inMemory = content.ReadAllBytes();
            var attachedSignature = cryptTuple.Crypt.GetAttachedSignature(inMemory, signerCertificate).ToDataWithSize();
            logger.Info("Signature attaching complete");
            return attachedSignature;
        }

        public Certificate[] VerifyAttachedSignature(LandaNexCryptographyType cryptographyType, byte[] content)
        {
            return VerifyAttachedSignature(cryptographyType, new MemoryData(content));
        }

        public Certificate[] VerifyAttachedSignature(LandaNexCryptographyType cryptographyType, IData content)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content");
            }
            logger.Info($"Starting to verify an attached signatures. CryptographyType: '{cryptographyType}'");
            // Also memory-only: the full content is read at once whatever the streaming setting.
            logger.Info("Processing cryptographic operation in memory");
            var cryptTuple = GetCryptTuple(cryptographyType);
            var certificates = cryptTuple.Crypt.VerifyAttachedSignature(content.ReadAllBytes());
            logger.Info("Certificates in signatures:");
            LogCertificatesInformation(certificates);
            logger.Info("An attached signature verifying complete");
            return certificates;
        }

        /// <summary>
        /// Writes one Info line per certificate; an empty array adds nothing after the caller's
        /// header line.
        /// </summary>
        private void LogCertificatesInformation(Certificate[] certificates)
        {
            foreach (var certificate in certificates)
            {
                logger.Info(ToString(certificate));
            }
        }

        /// <summary>
        /// Builds the one-line certificate text used in these logs from the two certificateHelper
        /// lookups and the serial number. It is a private overload taking a Certificate, not an
        /// override of object.ToString.
        /// </summary>
        private string ToString(Certificate certificate)
        {
            return $"[Certificate. FIO: '{certificateHelper.FindFIO(certificate)}', OrgName: '{certificateHelper.FindOrgName(certificate)}', SerialNumber: '{certificate.SerialNumber}']";
        }

        /// <summary>
        /// Shared core of Encrypt, Decrypt and SignData. The caller supplies the same operation
        /// twice, once for byte arrays and once for streams, and this method decides which one
        /// runs. Both return paths give an IDataWithSize, so callers see no difference between the
        /// modes.
        /// </summary>
        private IDataWithSize Process(
            LandaNexCryptographyType cryptographyType, IData content, Func<ICrypt, byte[], byte[]> processInMemory,
            Action<IStreamCrypt, Stream, Stream> processInStream)
        {
            var cryptTuple = GetCryptTuple(cryptographyType);
            if (MustUseSteaming(cryptTuple))
            {
                logger.Info("Processing cryptographic operation using streams");
                var builder = new DataBuilder();
                // The input stream and the builder's writable stream are both disposed before
                // GetData is called, so the result is taken only after the operation has finished
                // writing and the writer is closed.
                using (var stream = content.GetStream())
                    using (var stream1 = builder.GetWritableStream())
                    {
                        processInStream(cryptTuple.StreamCrypt, stream, stream1);
                    }
                return builder.GetData();
            }
            logger.Info("Processing cryptographic operation in memory");
            // In the fallback path the entire content becomes one array, so memory use grows with
            // the content size.
            var inMemory = content.ReadAllBytes();
            return processInMemory(cryptTuple.Crypt, inMemory).ToDataWithSize();
        }

        /// <summary>
        /// Mirrors Process for verification, which takes two inputs, content and signatures, and
        /// returns signer certificates instead of data.
        /// </summary>
        private Certificate[] VerifySignaturesInternal(LandaNexCryptographyType cryptographyType, IData content, IData signatures)
        {
            var cryptTuple = GetCryptTuple(cryptographyType);
            if (MustUseSteaming(cryptTuple))
            {
                logger.Info("Processing cryptographic operation using streams");
                // Returning inside the using blocks still disposes both streams once
                // VerifySignatures returns or throws.
                using (var stream = content.GetStream())
                using (var stream1 = signatures.GetStream())
                    return cryptTuple.StreamCrypt.VerifySignatures(stream, stream1);
            }
            logger.Info("Processing cryptographic operation in memory");
            var inMemoryContent = content.ReadAllBytes();
            var inMemorySignatures = signatures.ReadAllBytes();
            return cryptTuple.Crypt.VerifySignatures(inMemoryContent, inMemorySignatures);
        }

        private CryptTuple GetCryptTuple(LandaNexCryptographyType cryptographyType)
        {
            // The lookup goes through the cache with a delegate that builds a CryptTuple from
            // cryptFactory, so a crypt for a type can be reused across calls instead of being
            // created for each one.
            return cache.GetOrAdd(cryptographyType, () => new CryptTuple(cryptFactory.Create(cryptographyType)));
        }

        private bool MustUseSteaming(CryptTuple cryptTuple)
        {
            // Example: with tryUseStreaming true and a crypt that does not implement IStreamCrypt,
            // StreamCrypt is null, the result is false and the in-memory path runs. With
            // tryUseStreaming false, the result is false even for a crypt that supports streaming.
            return tryUseStreaming && cryptTuple.StreamCrypt != null;
        }
        
        /// <summary>
        /// Pairs a crypt with its IStreamCrypt view, so the type test is done once when the tuple
        /// is built rather than on every operation.
        /// </summary>
        private class CryptTuple
        {
            public CryptTuple(ICrypt crypt)
            {
                Crypt = crypt;
                // The as cast gives null when the crypt has no streaming support, and
                // MustUseSteaming relies on that null.
                StreamCrypt = crypt as IStreamCrypt;
            }

            public ICrypt Crypt { get; }

            public IStreamCrypt StreamCrypt { get; }
        }

        /// <summary>
        /// The logger name "Crypt" is also used by TrustworthySignCryptService, so both classes
        /// write to the same log category.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger("Crypt");
        private readonly ICryptFactory cryptFactory;
        private readonly ICertificateHelper certificateHelper;
        private readonly bool tryUseStreaming;
        private readonly MemoryCache<LandaNexCryptographyType, CryptTuple> cache;
    }
}
