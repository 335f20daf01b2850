using System;

using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    /// <summary>
    /// Message texts are user-facing Russian strings. Keep that language when editing them.
    /// </summary>
    public class DocumentNotFoundException : Exception
    {
        public DocumentNotFoundException(Guid id)
            : base("Ошибка при доступе к документу с идентификатором \"" + id.ToNumericString() + "\". Документ не найден.")
        {
        }

        public DocumentNotFoundException(Type documentType)
            : base("Ошибка при доступе к документу с типом \"" + documentType.Name + "\". Документ не найден.")
        {
        }

        /// <summary>
        /// Overload without an id. Guid.Empty makes GetMessage leave the id part empty.
        /// </summary>
        public DocumentNotFoundException([NotNull] IDC dc, Type documentType)
            : base(GetMessage(dc, documentType, Guid.Empty))
        {
        }

        public DocumentNotFoundException([NotNull] IDC dc, Type documentType, Guid documentId)
            : base(GetMessage(dc, documentType, documentId))
        {
        }

        /// <summary>
        /// Runs inside the base constructor call, so a null argument surfaces as
        /// ArgumentNullException instead of this exception.
        /// </summary>
        private static string GetMessage([NotNull] IDC dc, [NotNull] Type documentType, Guid documentId)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            if(documentType == null)
                throw new ArgumentNullException(nameof(documentType));
            // Guid.Empty means "no id known" and is rendered as an empty string rather than as
            // zeros.
            var documentIdString = documentId != Guid.Empty ? documentId.ToNumericString() : string.Empty;
            var documentIdentifier = TextHelper.Join(", ", documentType.Name, documentIdString);

            return $"У документооборота \"{dc}\" не найден документ \"{documentIdentifier}\".";
        }
    }
}
