/*
 * Holds a version number and a list of typed properties, with value equality over both. Equals
 * compares Gfv, the fixed DocType and the list entries in order. GetHashCode combines Gfv, DocType
 * and only the entry count, so documents that Equals treats as equal always hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Kontur.FormsClassification;

namespace TelnoVik.Formats.Sfr
{
    [Serializable]
    public class SfrDocument : IDocument, IEquatable<SfrDocument>
    {
        /// <summary>
        /// The list is stored as passed, not copied, so later changes to the caller's list change
        /// this document, and its hash when the count changes.
        /// </summary>
        public SfrDocument(int gfv, List<PropEntry> additionalProperties)
        {
            Gfv = gfv;
            AdditionalProperties = additionalProperties;
        }

        /// <summary>
        ///     Версия ГФВ
        /// </summary>
        [XmlElement]
        public int Gfv { get; private set; }

        /// <summary>
        ///     Тип документа - отчётность
        /// </summary>
        public DocumentType DocType { get { return DocumentType.SfrDocument; } }

        /// <summary>
        ///     Прочие типизированные данные документа
        /// </summary>
        [XmlArray]
        public List<PropEntry> AdditionalProperties { get; private set; }

        public bool Equals(SfrDocument other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // AdditionalProperties is compared element by element, so two separate lists with the
            // same entries in the same order are equal.
            return Gfv == other.Gfv &&
                   DocType == other.DocType &&
                   (ReferenceEquals(AdditionalProperties, other.AdditionalProperties) ||
                    (AdditionalProperties != null && other.AdditionalProperties != null &&
                     AdditionalProperties.SequenceEqual(other.AdditionalProperties)));
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // An exact runtime type match is required, so an instance of a derived type is never
            // equal to a plain SfrDocument.
            if (obj.GetType() != GetType())
                return false;
            return Equals((SfrDocument)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: Gfv 3 with two entries gives 3 * 397 = 1191, XORed with DocType,
                // multiplied by 397 again and XORed with 2; overflow wraps because of unchecked.
                int hashCode = Gfv;
                hashCode = (hashCode * 397) ^ (int)DocType;
                hashCode = (hashCode * 397) ^ AdditionalProperties.Count;
                return hashCode;
            }
        }
    }
}
