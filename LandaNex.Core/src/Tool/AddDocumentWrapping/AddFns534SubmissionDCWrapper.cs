/*
 * Adds a submission document by running the caller's creation action through the shared FNS
 * wrapper and translating the account-selection and document failures that reach it into
 * user-facing exceptions tagged with DCType.Fns534Submission. The base converts file-access and
 * format failures first, and this layer catches what remains. Account and organization lookup
 * problems become warnings with a specific warning type. Duplicates, wrong sections, forbidden
 * forms and other document failures become errors, and DocumentName feeds the inherited parsing
 * comment used for the last case.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping
{
    public class AddFns534SubmissionDCWrapper : AddFnsDCWrapper, IAddFns534SubmissionDCWrapper
    {
        /// <summary>
        /// This overload takes no account-resolution comment and calls the two-argument base method
        /// with an empty one.
        /// </summary>
        public void CreateSafely(Action create)
        {
            try
            {
                base.CreateSafely(create, string.Empty);
            }
            catch(AmbiguousOrganizationSelectionException accAMBex)
            {
                // The comment names the account and the search criterion taken from the exception,
                // so the user sees which organization attribute matched more than once.
                throw new AddDocumentWarningException("Не удалось выбрать организацию.",
                                                      "У пользователя \"" + accAMBex.AccountDescription + "\" в списке организаций на обслуживании есть несколько организаций с " + accAMBex.CriterionDescription.GetSearchConditionDescription() + ". Обратитесь в техподдержку с подробным описанием ошибки.",
                                                      accAMBex,
                                                      AddDocumentWarningType.AmbiguousOrganization,
                                                      DCType.Fns534Submission);
            }
            catch(AmbiguousAccountSelectionException accAMBex)
            {
                throw new AddDocumentWarningException("Не удалось выбрать пользователя.",
                                                      "Организация с " + accAMBex.CriterionDescription.GetSearchConditionDescription() + " находится в списке организаций на обслуживании у нескольких включенных пользователей. " +
                                                      "Зайдите в меню \"Настройки/Пользователи и организации \" и оставьте включенным только того пользователя, который должен отправить представление.",
                                                      accAMBex,
                                                      AddDocumentWarningType.AmbiguousAccount,
                                                      DCType.Fns534Submission);
            }
            catch(NoSuitableAccountException accAMBex)
            {
                // A matched but disabled account gets its own warning that names the account by
                // title. Otherwise the account was not found, and the case is reported the same
                // way as a missing organization.
                if(accAMBex.AccountIsDisabled)
                {
                    throw new AddDocumentWarningException("Пользователь найден, но отключен.",
                                                          "Зайдите в меню \"Настройки/Пользователи и организации\" и включите пользователя \"" + accAMBex.Account.Title +
                                                          "\". После этого вы сможете проверить и отправить представление.",
                                                          accAMBex,
                                                          AddDocumentWarningType.OrganizationAccountDisabled,
                                                          DCType.Fns534Submission);
                }
                throw GetMissingOrganizationWarningException(accAMBex);
            }
            catch(NoSuitableOrganizationException accAMBex)
            {
                // Shares the missing-organization warning with the not-found account case above,
                // so both produce OrganizationMissing.
                throw GetMissingOrganizationWarningException(accAMBex);
            }
            catch(NoAccountsException accAMBex)
            {
                // Uses the base-class message constant rather than an inline string.
                throw new AddDocumentWarningException(NoAccountsMessage, "Зайдите в меню \"Настройки/Пользователи и организации\" и добавьте пользователя. После этого вы сможете проверить и отправить представление.",
                                                      accAMBex, AddDocumentWarningType.NoAccountsAtAll, DCType.Fns534Submission);
            }
            catch(WrongMriCodeException ex)
            {
                // Keeps the original exception's message and classifies it as Unspecified, since
                // no dedicated warning type is used for this exception.
                throw new AddDocumentWarningException(ex.Message,
                                                      "Проверьте, пожалуйста, код МРИ на странице настроек пользователя в меню \"Настройки/Пользователи и организации\".",
                                                      ex,
                                                      AddDocumentWarningType.Unspecified,
                                                      DCType.Fns534Submission);
            }
            catch(DuplicateDocumentException ex)
            {
                // Duplicates are errors, not warnings, and the comment points to regenerating the
                // file rather than changing settings.
                throw new AddDocumentErrorException("Такое представление уже есть в Акме-Экстерн Лайт.", "Если необходимо отправить это представление, сформируйте файл заново и добавьте его.", ex);
            }
            catch(WrongTabForReportException ex)
            {
                // The section name in the message comes from EnumDescriptor for
                // DCType.Fns534Submission, not from a literal.
                throw new AddDocumentErrorException("Форма не подходит для раздела \"" + EnumDescriptor.GetEnumDescription(DCType.Fns534Submission) + "\".",
                                                    "Чтобы отправить этот документ, выберите соответствующий раздел в меню слева и добавьте документ.", ex);
            }
            catch(Fns534SubmissionFormIsForbiddenException ex)
            {
                throw new AddDocumentErrorException("Форма не поддерживается в Акме-Экстерн Лайт.", "Акме-Экстерн Лайт не может отправить такую форму. Чтобы отправить этот документ, воспользуйтесь системой Акме-Экстерн.", ex);
            }
            catch(DocumentException ex)
            {
                // Any DocumentException not matched by an earlier clause keeps its own message and
                // gets the generic parsing comment naming this document type.
                throw new AddDocumentErrorException(ex.Message, ParsingComment, ex);
            }
        }

        /// <summary>
        /// Inserted into the inherited ParsingComment text for unmatched DocumentException
        /// failures.
        /// </summary>
        protected override string DocumentName
        {
            get { return "представление ФНС"; }
        }

        /// <summary>
        /// Builds the OrganizationMissing warning from any AccountSelectionException, the type
        /// through which both NoSuitableAccountException and NoSuitableOrganizationException are
        /// passed here. The criterion description tells the user which organization to add.
        /// </summary>
        private static AddDocumentWarningException GetMissingOrganizationWarningException(AccountSelectionException accountSelectionException)
        {
            return new AddDocumentWarningException("Организации нет в Акме-Экстерн Лайт.",
                                                   "Добавьте организацию с " + accountSelectionException.CriterionDescription.GetSearchConditionDescription() + " в список организаций на обслуживании. После этого вы сможете проверить и отправить представление.",
                                                   accountSelectionException,
                                                   AddDocumentWarningType.OrganizationMissing,
                                                   DCType.Fns534Submission);
        }
    }
}
