/*
 * Encrypts, decrypts and verifies signatures over data objects, choosing per call between an
 * in-memory byte-array path through ICrypt and a streaming path through IStreamCrypt. The
 * streaming path is used only when a stream-capable implementation was obtained at construction
 * and the call asks for it; otherwise content is read fully into bytes. ProcessInternal holds that
 * choice for encryption and decryption, writing streamed output into a DataBuilder and wrapping
 * byte results in MemoryData. The type is marked obsolete in favour of other services.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    using System.IO;
    using System.Linq;

    using log4net;

    using RoboContainer.Infection;

    using TelnoVik.GARLENOR.Cryptography;
    using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Helpers;
    using TelnoVik.GARLENOR.LandaNex.Tools.Data;
    using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

    [IgnoredPluggable]
    [System.Obsolete("Use CryptService and TrustworthySignCryptService")]
    public class DataCrypt : IDataCrypt
    {
        private static readonly ILog logger = LogManager.GetLogger("Crypt");
        private static readonly CertificateHelper certificateHelper = new CertificateHelper();

        private readonly ICrypt crypt;
        private readonly IStreamCrypt streamCrypt;
        private readonly long streamSizeLimit;

        public DataCrypt(ICrypt crypt, bool tryStream, long streamSizeLimit)
        {
            this.crypt = crypt;
            this.streamSizeLimit = streamSizeLimit;
            // Streaming is available only when tryStream is set and the given crypt also
            // implements IStreamCrypt; otherwise the field stays null and every operation takes
            // the byte-array path.
            this.streamCrypt = tryStream ? this.crypt as IStreamCrypt : null;
        }

        /// <summary>
        /// The default limit 15728640 is 15 × 1024 × 1024 bytes, so only content larger than 15 MiB
        /// is streamed.
        /// </summary>
        public DataCrypt(ICrypt cryptForDecryption, bool tryStream)
            : this(cryptForDecryption, tryStream, 15728640)
        {
        }

        public IDataWithSize Encrypt(IData content, string cryptLogMessage, params Certificate[] recipientsCertificates)
        {
            // Recipient descriptions are logged only when a message is given; null certificates
            // are skipped in the description, but the whole array still goes to encryption.
            if (!string.IsNullOrEmpty(cryptLogMessage))
            {
                var recipientsDescriptions = recipientsCertificates.NotNulls().Select(GetCertDescription).ToArray();
                logger.InfoFormat("{0} зашифрован в адрес{1}{2}.", cryptLogMessage, global::System.Environment.NewLine, string.Join(";" + global::System.Environment.NewLine, recipientsDescriptions));
            }

            return this.ProcessInternal(content, originalBytes => this.crypt.Encrypt(originalBytes, recipientsCertificates), (inputStream, outputStream) => this.streamCrypt.Encrypt(inputStream, outputStream, recipientsCertificates), this.UseStreaming(content));
        }

        public IDataWithSize Decrypt(IDataWithSize encryptedContent, Certificate recipientCertificate)
        {
            // Decryption always asks for streaming, so with a stream-capable crypt it streams
            // regardless of size and no size check is made.
            return this.ProcessInternal(encryptedContent, originalBytes => this.crypt.Decrypt(originalBytes, recipientCertificate), (inputStream, outputStream) => this.streamCrypt.Decrypt(inputStream, outputStream, recipientCertificate, false), true);
        }

        public Certificate[] VerifySignatures(IDataWithSize content, IData signatures)
        {
            // Same size rule as encryption: content over the limit is verified from streams when
            // streaming is available, smaller content from byte arrays read in full.
            if (this.UseStreaming(content) && this.streamCrypt != null)
            {
                using (var contentStream = content.GetStream())
                using (var signaturesStream = signatures.GetStream())
                {
                    return this.streamCrypt.VerifySignatures(contentStream, signaturesStream);
                }
            }

            var contentBytes = content.ReadAllBytes();
            var signaturesBytes = signatures.ReadAllBytes();
            return this.crypt.VerifySignatures(contentBytes, signaturesBytes);
        }

        private static string GetCertDescription(Certificate cert)
        {
            return certificateHelper.FindFIO(cert) + ", " + certificateHelper.FindOrgName(cert) + ", " + cert.SerialNumber;
        }

        private IDataWithSize ProcessInternal(IData content, global::TelnoVik.GARLENOR.Core.Func<byte[], byte[]> processSmall, global::TelnoVik.GARLENOR.Core.Action<Stream, Stream> processBig, bool useStreaming)
        {
            // processBig is invoked only when streamCrypt is non-null, which keeps the lambdas
            // that call streamCrypt from running without it.
            if (useStreaming && this.streamCrypt != null)
            {
                var dataBuilder = new DataBuilder();

                using (var contentStream = content.GetStream())
                using (var streamToWrite = dataBuilder.GetWritableStream())
                {
                    processBig(contentStream, streamToWrite);
                }

                // Data is taken from the builder only after the using block has disposed both
                // streams.
                return dataBuilder.GetData();
            }

            var contentBytes = content.ReadAllBytes();
            var processedContent = processSmall(contentBytes);
            return new MemoryData(processedContent);
        }

        private bool UseStreaming(IData content)
        {
            // When the content does not already know its size, its stream is read into a sized
            // data object just to measure it. The comparison is strict: content exactly at the
            // limit stays on the byte-array path.
            var dataWithSize = content as IDataWithSize ?? content.GetStream().ReadData();
            return dataWithSize.Size > this.streamSizeLimit;
        }
    }
}
