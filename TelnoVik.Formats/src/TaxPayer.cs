/*
 * Holds an organisation or person as a tax payer: a full name, Inn, Kpp and Fio, with value
 * equality over all four. The main constructor turns an empty FullName, Kpp or Fio into null, and
 * the older constructors chain into it with nulls. XML serialization writes FullName as the
 * element text and the other three as attributes.
 */
using System;
using System.Xml.Serialization;

namespace TelnoVik.Formats
{
    [Serializable]
    public class TaxPayer : IEquatable<TaxPayer>
    {
        private string fio;
        private string fullName;
        private string inn;
        private string kpp;

        public TaxPayer(string fullName, string inn, string kpp, string fio)
        {
            FullName = NullIfEmptyString(fullName);
            // Inn is stored as given, so an empty Inn stays empty and is not equal to a null one.
            Inn = inn;
            Kpp = NullIfEmptyString(kpp);
            Fio = NullIfEmptyString(fio);
        }

        [Obsolete("Use constructor with all arguments")]
        public TaxPayer(string fullName, string inn, string kpp)
            : this(fullName, inn, kpp, null)
        {
        }

        [Obsolete("Use constructor with all arguments")]
        public TaxPayer(string fullName, string inn)
            : this(fullName, inn, null)
        {
        }

        /// <summary>
        /// Leaves every field null for XML serialization to fill through the public setters.
        /// </summary>
        [Obsolete("serialization")]
        public TaxPayer()
        {
        }

        [Usage("dc, display")]
        [XmlText]
        public string FullName { get { return fullName; } set { fullName = value; } }

        [XmlAttribute]
        public string Fio { get { return fio; } set { fio = value; } }

        [Usage("dc, display, logic (выбор УЗ, фильтр организаций")]
        [XmlAttribute]
        public string Inn { get { return inn; } set { inn = value; } }

        [Usage("dc, display, logic (выбор УЗ, фильтр организаций")]
        [XmlAttribute]
        public string Kpp { get { return kpp; } set { kpp = value; } }

        # region IEquatable<TaxPayer> Members

        /// <summary>
        /// Compares the four fields with static Equals, so two nulls match. Unlike Equals(object)
        /// there is no reference shortcut, but the field checks give the same answer for one
        /// instance.
        /// </summary>
        public bool Equals(TaxPayer taxPayer)
        {
            if (ReferenceEquals(null, taxPayer))
                return false;

            if (!Equals(Inn, taxPayer.Inn))
                return false;
            if (!Equals(Kpp, taxPayer.Kpp))
                return false;
            if (!Equals(Fio, taxPayer.Fio))
                return false;
            if (!Equals(FullName, taxPayer.FullName))
                return false;
            return true;
        }

        # endregion

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;
            return Equals(obj as TaxPayer);
        }

        public override int GetHashCode()
        {
            // Combines FullName, Inn, Kpp and Fio with multiplier 29, counting null as 0, matching
            // the fields Equals compares.
            var result = FullName == null ? 0 : FullName.GetHashCode();
            result = 29 * result + (Inn == null ? 0 : Inn.GetHashCode());
            result = 29 * result + (Kpp == null ? 0 : Kpp.GetHashCode());
            result = 29 * result + (Fio == null ? 0 : Fio.GetHashCode());
            return result;
        }

        public override string ToString()
        {
            // Example: a payer with FullName A, Inn 1 and nulls elsewhere prints
            // FullName:A;Inn:1;Kpp:;Fio:.
            return string.Format("FullName:{0};Inn:{1};Kpp:{2};Fio:{3}.", FullName, Inn, Kpp, Fio);
        }

        private static string NullIfEmptyString(string s)
        {
            return string.IsNullOrEmpty(s) ? null : s;
        }
    }

    /// <summary>
    /// Attaches a free-text note to a property; the note is kept in Usage.
    /// </summary>
    internal class UsageAttribute : Attribute
    {
        public UsageAttribute(string usage)
        {
            Usage = usage;
        }

        public string Usage { get;private set; }
    }
}
