using System;

namespace KE.API.TransportObjects.TransportPackage
{
    /// <summary>
    /// A transport package lacks a document of the type it must hold.
    /// </summary>
    public class ExternPackageDocumentNotFoundException : Exception
    {
        public ExternPackageDocumentNotFoundException(ExternPackage package, string documentType)
            : base($"В пакете транзакции '{package?.TransactionType}' документооборота {package?.DcId} нет документа типа '{documentType}'")
        {
            DocumentType = documentType;
        }

        public string DocumentType { get; }
    }
}
