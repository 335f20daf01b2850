/*
 * Hidden from COM, this descriptor is a document that reports the outcome of checking another
 * document. It names that document by CheckedDocumentId and holds the outcome as a non-null status
 * string.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors
{
    [ComVisible(false)]
    public interface ICheckDocumentResultDescriptor : IDocumentDescriptor
    {
        /// <summary>
        /// Идентификатор проверенного документа
        /// </summary>
        string CheckedDocumentId
        {
            [NotNull]
            get;
        }

        /// <summary>
        /// Результат проверки документа.
        /// </summary>
        string CheckStatus
        {
            [NotNull]
            get;
        }
    }
}
