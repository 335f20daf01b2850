namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Asn1
{
    using System;
    using System.IO;
    using System.Text;

    using JetBrains.Annotations;

    using Org.BouncyCastle.Asn1;
    using Org.BouncyCastle.Asn1.X509;
    using Helpers;

    /// <summary>
    /// Представляет фабрику для создания объектов, предоставляющих доступ к атрибутам сертификата.
    /// </summary>
    public static class CertificateFactory
    {
        /// <summary>
        /// First byte of DER data, the tag of the outer SEQUENCE. Input starting with any other
        /// byte is treated as Base64 text.
        /// </summary>
        private const int DerSequenceTag = 0x30;

        /// <summary>
        /// Создает объект, предоставляющий доступ к атрибутам сертификата.
        /// </summary>
        /// <param name="base64Data">
        /// Содержимое сертификата в формате Base64.
        /// </param>
        /// <returns>
        /// Объект, предоставляющий доступ к атрибутам сертификата.
        /// </returns>
        public static Certificate CreateCertificate([JetBrains.Annotations.NotNull] string base64Data)
        {
            // The characters are passed on as ASCII bytes, and GetDerData decides by their first
            // byte whether they are Base64 or raw DER.
            return CreateCertificate(Encoding.ASCII.GetBytes(base64Data));
        }

        /// <summary>
        /// Создает объект, предоставляющий доступ к атрибутам сертификата.
        /// </summary>
        /// <param name="binaryData">
        /// Содержимое сертификата в двоичном представлении.
        /// </param>
        /// <returns>
        /// Объект, предоставляющий доступ к атрибутам сертификата.
        /// </returns>
        public static Certificate CreateCertificate([JetBrains.Annotations.NotNull] byte[] binaryData)
        {
            // A MemoryStream is seekable, which GetDerData needs to rewind after reading the first
            // byte.
            return CreateCertificate(new MemoryStream(binaryData));
        }

        /// <summary>
        /// Создает объект, предоставляющий доступ к атрибутам сертификата.
        /// </summary>
        /// <param name="encodedData">
        /// Поток, содержащий кодированные данные сертификата.
        /// </param>
        /// <returns>
        /// Объект, предоставляющий доступ к атрибутам сертификата.
        /// </returns>
        public static Certificate CreateCertificate([JetBrains.Annotations.NotNull] Stream encodedData)
        {
            try
            {
                // Any failure below, including the ArgumentNullException for a null stream, is
                // rethrown as ArgumentException with the original as the inner exception.
                var asn1 = DecodeAsn1(encodedData);

                // Decoding to ASN.1 succeeds for any well-formed structure; only this step checks
                // that it is a certificate.
                var bcCert = X509CertificateStructure.GetInstance(asn1);

                return new Certificate(bcCert);
            }
            catch (Exception e)
            {
                throw new ArgumentException("Входной поток содержит некорректные данные сертификата.", e);
            }
        }

        /// <summary>
        /// Декодирует ASN.1-структуру.
        /// </summary>
        /// <param name="encodedData">
        /// Поток данных с ASN.1-структурой.
        /// </param>
        /// <returns>
        /// Декодированная структура.
        /// </returns>
        private static Asn1Object DecodeAsn1([JetBrains.Annotations.NotNull] Stream encodedData)
        {
            var derData = GetDerData(encodedData);

            try
            {
                var asn1Object = Asn1Object.FromByteArray(derData);

                return asn1Object;
            }
            catch (Exception e)
            {
                throw new ArgumentException("Не удалось декодировать ASN.1-поток.", e);
            }
        }

        /// <summary>
        /// Возвращает данные в формате DER.
        /// </summary>
        /// <param name="encodedData">
        /// Поток, содержащий данные, закодированные заданным образом.
        /// </param>
        /// <returns>
        /// Данные в формате DER.
        /// </returns>
        private static byte[] GetDerData([JetBrains.Annotations.NotNull] Stream encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData", "Входной поток не инициализирован.");
            }

            // One byte is read to tell DER from Base64; -1 means the stream is empty.
            var firstByte = encodedData.ReadByte();
            switch (firstByte)
            {
                case -1:
                    throw new ArgumentException("Входной поток пуст.");
                default:
                    {
                        // Rewinds to offset 0, not to where reading began, so the certificate must
                        // start at the beginning of the stream. A non-seekable stream fails here.
                        encodedData.Seek(0, SeekOrigin.Begin);
                        byte[] derData;
                        if (firstByte == DerSequenceTag)
                        {
                            // The buffer is sized to the whole stream length.
                            derData = new byte[encodedData.Length];
                            encodedData.Read(derData, 0, derData.Length);
                        }
                        else
                        {
                            derData = Base64.Decode(encodedData);
                        }

                        return derData;
                    }
            }
        }
    }
}
