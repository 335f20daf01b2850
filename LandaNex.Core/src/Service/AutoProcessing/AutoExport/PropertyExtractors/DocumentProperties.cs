/*
 * Name-based access to a document's values. DocumentProperties looks a name up in a dictionary of
 * getters supplied by its creator, and the base class adds typed shortcuts for the 'dcType' and
 * 'documentType' entries.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors
{
    public class DocumentProperties : DocumentPropertiesBase
    {
        public DocumentProperties(Dictionary<string, Func<IDocument, object>> properties)
        {
            propertyGetters = properties;
        }

        public override object GetValue(IDocument document, string property)
        {
            Func<IDocument, object> getter;
            // Name matching follows the comparer of the supplied dictionary. An unknown name
            // throws ArgumentOutOfRangeException that names the document's runtime type.
            if(!propertyGetters.TryGetValue(property, out getter))
            {
                throw new ArgumentOutOfRangeException(
                    "property",
                    "Для документа с типом '" + document.GetType().Name + "' неизвестно свойство '" + property + "'.");
            }
            return getter(document);
        }

        private Dictionary<string, Func<IDocument, object>> propertyGetters { get; set; }
    }

    public abstract class DocumentPropertiesBase : IDocumentProperties
    {
        public abstract object GetValue(IDocument document, string property);

        public DCType GetDCType(IDocument document)
        {
            // Both shortcuts cast the raw value. A getter under that name returning another type
            // causes InvalidCastException, and a missing getter raises the lookup exception from
            // GetValue.
            return (DCType)GetValue(document, "dcType");
        }

        public string GetDocumentType(IDocument document)
        {
            return (string)GetValue(document, "documentType");
        }
    }
}
