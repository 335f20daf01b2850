/*
 * Reports that the taxpayer organization named in a request is unknown. It keeps both the payer
 * and the sender INN/KPP for callers, and can add a hint to refresh user and organization data.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
    /// <summary>
    /// Ошибка возникает когда не удается создать документооборот на основе запроса, т.к. организация с указаным в запросе ИНН/КПП отсутствует.
    /// </summary>
    public class FnsIonRequestMissingPayerOrganizationException : ApplicationException
    {
        private const string notFoundMessageFormat = @"Не найдена организация налогоплательщика ""{0}"".";

        private const string notFoundComment =
            @"Возможно, соответствующая информация в программе еще не успела обновиться. Попробуйте обновить информацию для вашего пользователя в меню ""Настройки/Пользователи и организации"".";

        /// <summary>
        /// The long format is the short one plus a line break and the refresh hint, so both formats
        /// share the single payer placeholder.
        /// </summary>
        private const string notFoundLongMessageFormat =
            notFoundMessageFormat + "\n" + notFoundComment;

        /// <summary>
        /// The message must exist before the base constructor runs, so a static helper builds it
        /// from the payer alone; the sender is only stored for callers.
        /// </summary>
        public FnsIonRequestMissingPayerOrganizationException([NotNull] InnKpp payerInnKpp, [NotNull] InnKpp senderInnKpp, bool addComment = false)
            : base(GetExceptionMessage(payerInnKpp, addComment))
        {
            PayerInnKpp = payerInnKpp;
            SenderInnKpp = senderInnKpp;
        }

        public InnKpp PayerInnKpp { get; private set; }

        public InnKpp SenderInnKpp { get; private set; }

        private static string GetExceptionMessage([NotNull] InnKpp payerInnKpp, bool addComment)
        {
            // The addComment flag picks between the short and the long format; the payer INN/KPP
            // fills the placeholder in either.
            return string.Format(addComment ? notFoundLongMessageFormat : notFoundMessageFormat, payerInnKpp);
        }
    }
}
