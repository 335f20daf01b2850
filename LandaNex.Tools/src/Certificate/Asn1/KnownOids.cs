namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Asn1
{
    using Org.BouncyCastle.Asn1;
    using System;

    /// <summary>
    /// Представляет объект-идентификатор атрибутов отличительного имени.
    /// </summary>
    public static class KnownDnAttributes
    {
        /// <summary>
        /// Attribute types of the 2.5.4 arc used in distinguished names.
        /// </summary>
        public static readonly Oid CommonName = new Oid("2.5.4.3");
        public static readonly Oid Surname = new Oid("2.5.4.4");
        /// <summary>
        /// This is the serialNumber attribute of a name, not the serial number of the certificate.
        /// </summary>
        public static readonly Oid DeviceSerialNumber = new Oid("2.5.4.5");
        public static readonly Oid Country = new Oid("2.5.4.6");
        public static readonly Oid Locality = new Oid("2.5.4.7");
        public static readonly Oid State = new Oid("2.5.4.8");
        public static readonly Oid StreetAddress = new Oid("2.5.4.9");
        public static readonly Oid Organization = new Oid("2.5.4.10");
        public static readonly Oid OrganizationalUnit = new Oid("2.5.4.11");
        public static readonly Oid Title = new Oid("2.5.4.12");
        /// <summary>
        /// The 2.5.4 numbers are not contiguous; only the listed ones have fields.
        /// </summary>
        public static readonly Oid PostalAddress = new Oid("2.5.4.16");
        public static readonly Oid PostalCode = new Oid("2.5.4.17");
        public static readonly Oid GivenName = new Oid("2.5.4.42");
        public static readonly Oid Initials = new Oid("2.5.4.43");
        public static readonly Oid GenerationQualifier = new Oid("2.5.4.44");
        public static readonly Oid UniqueIdentifier = new Oid("2.5.4.45");
        public static readonly Oid DomainNameQualifier = new Oid("2.5.4.46");
        public static readonly Oid Pseudonym = new Oid("2.5.4.65");

        /// <summary>
        /// Attribute types of the 0.9.2342.19200300.100.1 arc.
        /// </summary>
        public static readonly Oid UserId = new Oid("0.9.2342.19200300.100.1.1");
        public static readonly Oid Rfc822Mailbox = new Oid("0.9.2342.19200300.100.1.3");
        public static readonly Oid DomainComponent = new Oid("0.9.2342.19200300.100.1.25");

        /// <summary>
        /// Attribute types of the 1.2.840.113549.1.9 arc.
        /// </summary>
        public static readonly Oid EmailAddress = new Oid("1.2.840.113549.1.9.1");
        public static readonly Oid UnstructuredName = new Oid("1.2.840.113549.1.9.2");
        public static readonly Oid UnstructuredAddress = new Oid("1.2.840.113549.1.9.8");

        /// <summary>
        /// Russian registration-number attributes of the 1.2.643 arc.
        /// </summary>
        public static readonly Oid InnLegalEntity = new Oid("1.2.643.100.4");
        /// <summary>
        /// The individual's INN lies on a different branch than the legal entity's, so finding both
        /// takes two lookups.
        /// </summary>
        public static readonly Oid InnIndividual = new Oid("1.2.643.3.131.1.1");
        public static readonly Oid OgrnLegalEntity = new Oid("1.2.643.100.1");
        /// <summary>
        /// The OGRN of an individual businessman has its own identifier, separate from
        /// OgrnLegalEntity.
        /// </summary>
        public static readonly Oid OgrnIndividualBusinessman = new Oid("1.2.643.100.5");
        public static readonly Oid FssInsurantRegNumber = new Oid("1.2.643.3.141.1.1");
    }
    
    /// <summary>
    /// Представляет объект-идентификатор.
    /// </summary>
    public class Oid : IEquatable<Oid>, IComparable<Oid>
    {
        /// <summary>
        /// The dotted string on which equality, hashing and ordering are all based.
        /// </summary>
        private readonly string oid_;

        /// <summary>
        /// Возвращает объект <see cref="TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Asn1.Oid"/>, соответствующий заданному объекту.
        /// </summary>
        /// <param name="obj">
        /// Объект-идентификатор, его строковое значение или объект-идентификатор BouncyCastle.
        /// </param>
        /// <returns>
        /// Полученный объект.
        /// </returns>
        public static Oid GetInstance(object obj)
        {
            // Null comes back as null, and an existing Oid is returned as the same instance.
            if (obj == null || obj is Oid)
            {
                return (Oid) obj;
            }
            else if (obj is DerObjectIdentifier)
            {
                return new Oid((DerObjectIdentifier) obj);
            }
            else if (obj is string)
            {
                return new Oid((string) obj);
            }
            else
            {
                throw new ArgumentException("Передан объект неизвестного типа: " + obj.GetType().Name + ".");
            }
        }

        internal Oid(DerObjectIdentifier bcOid)
        {
            // Id gives the dotted form, so an Oid made from BouncyCastle equals one built from the
            // same string.
            oid_ = bcOid.Id;
        }

        /// <summary>
        /// Создает объект <see cref="TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Asn1.Oid"/>.
        /// </summary>
        /// <param name="oid">
        /// Строковое значение объекта-идентификатора.
        /// </param>
        public Oid(string oid)
        {
            // The string is not checked here; a malformed value surfaces only when Raw builds a
            // DerObjectIdentifier from it.
            this.oid_ = oid;
        }

        /// <summary>
        /// Возвращает строковое значение объекта-идентификатора.
        /// </summary>
        public string Value
        {
            get { return this.oid_; }
        }

        internal DerObjectIdentifier Raw
        {
            // Builds a new BouncyCastle object on each read.
            get { return new DerObjectIdentifier(this.oid_); }
        }

        /// <summary>
        /// Возвращает строковое представление объекта.
        /// </summary>
        /// <returns>
        /// Строковое значение объекта-идентификатора.
        /// </returns>
        public override string ToString()
        {
            return Value;
        }

        /// <summary>
        /// Возвращает хэш-код для текущего объекта-идентификатора.
        /// </summary>
        /// <returns>
        /// Хэш-код для текущего объекта.
        /// </returns>
        public override int GetHashCode()
        {
            return this.oid_.GetHashCode();
        }

        /// <summary>
        /// Проверяет, равен ли текущий объект заданному.
        /// </summary>
        /// <param name="other">
        /// Объект, которыдй необходимо сравнить с текущим.
        /// </param>
        /// <returns>
        /// <see langword="true"/>, если текущий объект равен значению параметра other; в противном случае — <see langword="false"/>.
        /// </returns>
        public override bool Equals(object other)
        {
            // Any object that is not an Oid, including a string with the same value, compares
            // unequal.
            return this.Equals(other as Oid);
        }

        /// <summary>
        /// Проверяет, равен ли текущий объект заданному.
        /// </summary>
        /// <param name="other">
        /// Объект, которыдй необходимо сравнить с текущим.
        /// </param>
        /// <returns>
        /// <see langword="true"/>, если текущий объект равен значению параметра other; в противном случае — <see langword="false"/>.
        /// </returns>
        public bool Equals(Oid other)
        {
            return other != null && string.Equals(this.oid_, other.oid_);
        }

        /// <summary>
        /// Возвращает значение, показывающее взаимоотношения текущего объекта и указанного объекта-идентификатора в порядке сортировки.
        /// </summary>
        /// <param name="other">
        /// Объект, который необходимо сравнить с этим объектом.
        /// </param>
        /// <returns>
        /// Целочисленное значение, показывающее взаимоотношения текущего объекта и указанного объекта-идентификатора в порядке сортировки.
        /// </returns>
        public int CompareTo(Oid other)
        {
            return this.oid_.CompareTo(other.oid_);
        }
    }
}
