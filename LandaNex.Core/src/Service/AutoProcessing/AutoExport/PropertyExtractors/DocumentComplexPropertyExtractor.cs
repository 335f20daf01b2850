/*
 * Resolves a property path for a document: either a plain name read from the document itself, or a
 * prefix.name pair read from a related document. The prefix selects a document type, the
 * document's DC supplies documents of that type, and the factory's properties for that type read
 * the value. Exactly one related document must exist.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors
{
    public class DocumentComplexPropertyExtractor : DocumentPropertiesBase
    {
        private readonly IDocumentPropertiesFactory documentPropertiesFactory;

        /// <summary>
        /// Prefixes are compared through StringIgnoreCaseComparer. Only 'report' and 'request'
        /// resolve; any other prefix throws ArgumentOutOfRangeException in GetParentDocumentType.
        /// </summary>
        private static readonly Dictionary<string, Type> documentTypePrefixes = new Dictionary<string, Type>(new StringIgnoreCaseComparer())
            {
                {"report", typeof (Report)},
                {"request", typeof (FnsIonRequestDocument)}
            };

        public DocumentComplexPropertyExtractor(IDocumentPropertiesFactory documentPropertiesFactory)
        {
            this.documentPropertiesFactory = documentPropertiesFactory;
        }

        public override object GetValue(IDocument document, string property)
        {
            // 'request.X' splits into two parts, so FnsIonRequestDocument is looked up in
            // document.DC and X is read from it. 'X' alone reads from document itself, and 'a.b.c'
            // falls through to the ArgumentException at the end.
            var splittedProperty = property.Split('.');
            if(splittedProperty.Length == 1)
            {
                return documentPropertiesFactory.GetPropertiesFor(document).GetValue(document, property);
            }
            if(splittedProperty.Length == 2)
            {
                string documentReferencePrefix = splittedProperty[0];
                string resultPropertyName = splittedProperty[1];
                Type documentType = GetParentDocumentType(documentReferencePrefix);
                IDocumentProperties documentProperties = documentPropertiesFactory.GetPropertiesFor(documentType);
                IDocument[] documents = document.DC.FindDocuments(documentType);
                // Zero matches throw DocumentNotFoundException and two or more throw
                // ApplicationException, so the value never depends on which of several documents
                // comes first.
                if(documents.Length == 0)
                {
                    throw new DocumentNotFoundException(documentType);
                }
                if(documents.Length > 1)
                {
                    throw new ApplicationException("Ошибка при доступе к документу с типом \"" + documentType.Name + "\". Найдено более одного документа.");
                }
                return documentProperties.GetValue(documents[0], resultPropertyName);
            }
            throw new ArgumentException("Неверный аргумент для извлечения свойства документа: " + property);
        }

        private static Type GetParentDocumentType(string parentDocumentName)
        {
            Type result;
            documentTypePrefixes.TryGetValue(parentDocumentName, out result);
            if(result == null)
            {
                throw new ArgumentOutOfRangeException("parentDocumentName", "Документ '" + parentDocumentName + "' не поддерживается для извлечения дополнительных свойств");
            }
            return result;
        }
    }
}
