/*
 * Adds an ION request by running the creation action through the shared FNS wrapper and turning
 * account, organization and request failures into warnings or errors tagged DCType.Ion. Unlike the
 * submission wrapper, it takes an account-resolution comment from the caller. For the ambiguity
 * and not-found warnings it merges that comment into a fixed template ahead of a case-specific
 * advice sentence. Document failures not matched by a specific clause fall to the
 * DocumentException clause and get the inherited parsing comment.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping
{
    public class AddFnsIonDCWrapper : AddFnsDCWrapper, IAddFnsIonDCWrapper
    {
        /// <summary>
        /// There are two placeholders. {0} takes the caller's account-resolution comment and {1}
        /// the advice sentence, a blank line separates them, and a period follows the advice.
        /// </summary>
        private const string AccountProblemCommentTemplate = "Возможно, соответствующая информация в программе еще не успела обновиться, либо подходящий пользователь временно отключен. {0}\n\n{1}.";

        public override void CreateSafely(Action create, string accountResolutionComment)
        {
            try
            {
                // The base converts file and format failures first, so only exceptions it does not
                // catch reach the clauses below.
                base.CreateSafely(create, accountResolutionComment);
            }
            catch(AmbiguousOrganizationSelectionException ex)
            {
                var comment = FormatAccountComment(accountResolutionComment, "В противном случае Вы должны обратиться в службу поддержки для корректировки списка подопечных организаций");
                throw new AddDocumentWarningException(AmbiguousOrganizationMessage, comment, ex, AddDocumentWarningType.AmbiguousOrganization, DCType.Ion);
            }
            catch(AmbiguousAccountSelectionException ex)
            {
                var comment = FormatAccountComment(accountResolutionComment, "В противном случае Вы должны отключить одного из пользователей в меню \"Настройки/Пользователи и организации\" или обратиться в службу поддержки для корректировки списка подопечных организаций");
                throw new AddDocumentWarningException(AmbiguousAccountMessage, comment, ex, AddDocumentWarningType.AmbiguousAccount, DCType.Ion);
            }
            catch(NoSuitableAccountException ex)
            {
                // A matched but disabled account gives OrganizationAccountDisabled, otherwise
                // OrganizationMissing. The message and comment are the same either way.
                var warningType = ex.AccountIsDisabled ? AddDocumentWarningType.OrganizationAccountDisabled : AddDocumentWarningType.OrganizationMissing;
                var comment = FormatAccountComment(accountResolutionComment, "В противном случае Вы должны включить или зарегистрировать подходящего пользователя в меню \"Настройки/Пользователи и организации\" или обратиться в службу поддержки для регистрации соответствующей подопечной организации");
                throw new AddDocumentWarningException(NoSuitableAccountMessage, comment, ex, warningType, DCType.Ion);
            }
            catch(NoSuitableOrganizationException ex)
            {
                var comment = FormatAccountComment(accountResolutionComment, "В противном случае Вы должны зарегистрировать подходящего пользователя или обратиться в службу поддержки для регистрации соответствующей подопечной организации");
                throw new AddDocumentWarningException(NoSuitableOrganizationMessage, comment, ex, AddDocumentWarningType.OrganizationMissing, DCType.Ion);
            }
            catch(NoAccountsException ex)
            {
                // This case skips the template, so the caller's account-resolution comment does
                // not appear in it.
                var comment = "Зайдите в меню \"Настройки/Пользователи и организации\" и добавьте пользователя. После этого вы сможете проверить и отправить запрос.";
                throw new AddDocumentWarningException(NoSuitableAccountMessage, comment, ex, AddDocumentWarningType.NoAccountsAtAll, DCType.Ion);
            }
            catch(FnsIonOldFormatException)
            {
                // No inner exception is attached, and the comment states the format the request
                // file must follow.
                throw new AddDocumentErrorException("Устаревший формат запроса.",
                                                    "Файл запроса должен быть подготовлен в соответствии с форматом, утвержденным приказом ФНС России от 04.04.2017 N ММВ-7-6/283@.",
                                                    null);
            }
            catch(FnsIonRequestMissingPayerOrganizationException ex)
            {
                // The comment starts with the exception's own message and ends with
                // ex.SenderInnKpp, so the user sees at which account the payer organization should
                // be registered.
                var comment = $"{ex.Message} Возможно, соответствующая информация в программе еще не успела обновиться. " +
                              $"При проверке запроса информация по включенным пользователям будет обновлена, и запрос, возможно, удастся отправить.\n\n" +
                              $"В противном случае Вы должны зарегистрировать организацию налогоплательщика у пользователя {ex.SenderInnKpp}.";
                // The inner exception is passed as null and the warning type is Unspecified.
                throw new AddDocumentWarningException("Не найдена организация налогоплательщика.",
                                                      comment,
                                                      null,
                                                      AddDocumentWarningType.Unspecified,
                                                      DCType.Ion);
            }
            catch(DuplicateDocumentException ex)
            {
                throw new AddDocumentErrorException("Такой запрос уже есть в Акме-Экстерн Лайт.", "Если необходимо отправить этот запрос, сформируйте файл заново и добавьте его.", ex);
            }
            catch(DocumentException ex)
            {
                throw new AddDocumentErrorException(ex.Message, ParsingComment, ex);
            }
        }

        protected override string DocumentName
        {
            get { return "запрос ИОН"; }
        }

        /// <summary>
        /// Example: with accountResolutionComment "X" and advice "Y", the result is the fixed
        /// sentence ending in "X", a blank line, then "Y.". A null comment formats as empty text.
        /// </summary>
        private static string FormatAccountComment(string accountResolutionComment, string s)
        {
            return string.Format(AccountProblemCommentTemplate, accountResolutionComment, s);
        }
    }
}
