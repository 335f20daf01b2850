/*
 * Persists a certificate as its serialized bytes, together with a copied owner name, serial
 * number, validity dates and thumbprint, under a new random id. The byte-array and X509Certificate
 * constructors parse their input into a Cryptography.Certificate and pass it to the last
 * constructor, which fills every field. Equality and hashing rest on the bytes alone. The parsed
 * certificate and its hash are cached lazily, so an instance built by the parameterless
 * constructor rebuilds them from the bytes on first use.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class Certificate : IEquatable<Certificate>, ICertificate
    {
        public Certificate([NotNull] byte[] rawData)
            : this(new Cryptography.Certificate(rawData))
        {
        }

        public Certificate([NotNull] X509Certificate certificate)
            : this(new Cryptography.Certificate(certificate.GetRawCertData()))
        {
        }

        [OnlyForNHibernate]
        private Certificate()
        {
        }

        /// <summary>
        /// Reuses the instance given at construction, or parses content once and keeps the result.
        /// </summary>
        public Cryptography.Certificate GetX509Certificate()
        {
            return x509certificate ?? (x509certificate = new Cryptography.Certificate(content));
        }

        public byte[] Content => content;

        public string OwnerName => ownerName;

        public DateTime ValidFrom => validFrom;

        public DateTime ValidTo => validTo;

        public string Thumbprint => thumbprint;

        public string SerialNumber => serialNumber;

        public Guid Id => id;

        public bool Equals(Certificate obj)
        {
            if (obj is null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            return EnumerableEqualityComparer.AreEqual(obj.content, content);
        }

        /// <summary>
        /// Unlike Equals(Certificate), this requires the runtime type to be exactly Certificate, so
        /// a derived instance is unequal here even with the same bytes.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (obj.GetType() != typeof(Certificate))
                return false;

            return Equals((Certificate)obj);
        }

        /// <summary>
        /// Hashes the content bytes, so equal contents in separate arrays hash the same.
        /// </summary>
        public override int GetHashCode()
        {
            if (content == null)
                return 0;
            // Long contents overflow int; unchecked makes the arithmetic wrap rather than throw
            // under checked compilation.
            unchecked
            {
                // Starts at 17 and mixes in each byte by multiplying by 31. For bytes {1, 2}:
                // 17*31+1 = 528, then 528*31+2 = 16370.
                int result = 17;
                foreach (byte b in content)
                    result = result * 31 + b;
                return result;
            }
        }

        /// <summary>
        /// Static object.Equals handles nulls: two nulls are equal, a single null is not, and
        /// otherwise the virtual Equals(object) decides.
        /// </summary>
        public static bool operator ==(Certificate left, Certificate right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Certificate left, Certificate right)
        {
            return !Equals(left, right);
        }

        private readonly NHibernateFieldTruncator nHibernateFieldTruncator = new NHibernateFieldTruncator(typeof(Certificate));

        /// <summary>
        /// Computed once from the serialized certificate through X509Certificate2, then kept.
        /// </summary>
        public byte[] Hash => hash ?? (hash = new X509Certificate2(GetX509Certificate().Serialize()).GetCertHash());

        private byte[] hash;
        private Cryptography.Certificate x509certificate;

        internal static readonly Field SerialNumberField = new Field(typeof(Certificate), "SerialNumber");
        internal static readonly Field ThumbprintField = new Field(typeof(Certificate), "Thumbprint");

        private readonly Guid id;
        private readonly byte[] content;
        private readonly string ownerName;
        private readonly string serialNumber;
        private readonly DateTime validFrom;
        private readonly DateTime validTo;
        private readonly string thumbprint;

        /// <summary>
        /// A null argument throws before any field is set. The given object is kept as the parse
        /// cache, and the owner name is cut to its mapped field length.
        /// </summary>
        public Certificate([NotNull] Cryptography.Certificate x509certificate)
        {
            this.x509certificate = x509certificate ?? throw new ArgumentNullException("x509certificate");
            content = x509certificate.Serialize();
            ownerName = nHibernateFieldTruncator.GetString("ownerName", x509certificate.Name);
            serialNumber = x509certificate.SerialNumber;
            validFrom = x509certificate.ValidFrom;
            validTo = x509certificate.ValidTo;
            thumbprint = x509certificate.GetThumbprint();
            id = Guid.NewGuid();
        }
    }
}
