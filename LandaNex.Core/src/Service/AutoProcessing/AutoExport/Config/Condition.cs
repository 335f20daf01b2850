/*
 * XML-mapped condition: a name attribute, a dcType element, an optional documentType element and
 * any number of repeated property elements, each read into a Property.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.Config
{
    [XmlRoot("condition")]
    public class Condition
    {
        [UsedImplicitly]
        public Condition()
        {
        }

        public Condition(string name,
                         DCType dcType,
                         string documentType = null,
                         List<Property> properties = null)
        {
            Name = name;
            DCType = dcType;
            DocumentType = documentType;
            // Passing null for properties gives an empty list, so code that iterates Properties
            // after this constructor does not meet null. The parameterless constructor used by
            // deserialization leaves it unset.
            Properties = properties ?? new List<Property>();
        }

        [UsedImplicitly]
        [XmlAttribute("name")]
        public string Name { get; set; }

        [UsedImplicitly]
        [XmlElement("dcType")]
        public DCType DCType { get; set; }

        [CanBeNull]
        [UsedImplicitly]
        [XmlElement("documentType")]
        public string DocumentType { get; set; }

        [UsedImplicitly]
        [XmlElement("property")]
        public List<Property> Properties { get; set; }
    }
}
