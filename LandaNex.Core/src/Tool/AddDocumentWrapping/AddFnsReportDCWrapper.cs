/*
 * Turns failures from adding an FNS report into user-facing exceptions. CreateSafely runs the base
 * wrapper's creation logic and catches account and organization selection failures, unsupported
 * forms, bad MRI codes, duplicates and documents added to the wrong section. Each is rethrown
 * either as an AddDocumentWarningException, which carries a warning type and DCType.Fns, or as an
 * AddDocumentErrorException, and the original exception is kept as the inner one. Both
 * missing-organization cases go through one helper so they produce the same message. DocumentName
 * overrides the label the base class exposes.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping
{
    public class AddFnsReportDCWrapper : AddFnsDCWrapper, IAddFnsReportDCWrapper
    {
        /// <summary>
        /// Only exceptions that escape base.CreateSafely and match one of these types are
        /// translated; any other exception passes through unchanged.
        /// </summary>
        public override void CreateSafely(Action create, string accountResolutionComment)
        {
            try
            {
                base.CreateSafely(create, accountResolutionComment);
            }
            catch (AmbiguousOrganizationSelectionException ex)
            {
                throw new AddDocumentWarningException(
                    "Не удалось выбрать организацию.",
                    String.Format(
                        "У пользователя \"{0}\" в списке организаций на обслуживании есть несколько организаций с {1}. Обратитесь в техподдержку с подробным описанием ошибки.",
                        ex.AccountDescription,
                        ex.CriterionDescription.GetSearchConditionDescription()),
                    ex,
                    AddDocumentWarningType.AmbiguousOrganization,
                    DCType.Fns);
            }
            catch (AmbiguousAccountSelectionException ex)
            {
                throw new AddDocumentWarningException(
                    "Не удалось выбрать пользователя.",
                    String.Format(
                        "Организация с {0} находится в списке организаций на обслуживании у нескольких включенных пользователей. Зайдите в меню \"Настройки/Пользователи и организации \" и оставьте включенным только того пользователя, который должен отправить отчет.",
                        ex.CriterionDescription.GetSearchConditionDescription()),
                    ex,
                    AddDocumentWarningType.AmbiguousAccount,
                    DCType.Fns);
            }
            catch (NoSuitableAccountException ex)
            {
                // A disabled account gets its own message that names the account; otherwise the
                // failure is treated as a missing organization, the same as
                // NoSuitableOrganizationException.
                if (ex.AccountIsDisabled)
                {
                    throw new AddDocumentWarningException(
                        "Пользователь найден, но отключен.",
                        String.Format(
                            "Зайдите в меню \"Настройки/Пользователи и организации\" и включите пользователя \"{0}\". После этого вы сможете проверить и отправить отчет.",
                            ex.Account.Title),
                        ex,
                        AddDocumentWarningType.OrganizationAccountDisabled,
                        DCType.Fns);
                }
                throw GetMissingOrganizationException(ex);
            }
            catch (NoSuitableOrganizationException ex)
            {
                throw GetMissingOrganizationException(ex);
            }
            catch (NoAccountsException ex)
            {
                // There are no accounts at all, so the hint asks the user to add one before
                // checking and sending the report.
                throw new AddDocumentWarningException(
                    "Нет пользователя.",
                    "Зайдите в меню \"Настройки/Пользователи и организации\" и добавьте пользователя. После этого вы сможете проверить и отправить отчет.",
                    ex,
                    AddDocumentWarningType.NoAccountsAtAll,
                    DCType.Fns);
            }
            catch (WrongFnsReportException ex)
            {
                // Reported as an error rather than a warning, so no warning type or DCType is
                // attached.
                throw new AddDocumentErrorException(
                    "Форма не поддерживается в Контур-Экстерн Лайт.",
                    "Контур-Экстерн Лайт не может отправить такую форму. Чтобы отправить этот документ, воспользуйтесь системой Контур-Экстерн.",
                    ex);
            }
            catch (WrongMriCodeException ex)
            {
                // Reuses the exception's own message as the title and points the user to the
                // account settings page to check the MRI code.
                throw new AddDocumentWarningException(
                    ex.Message,
                    "Проверьте, пожалуйста, код МРИ на странице настроек пользователя в меню \"Настройки/Пользователи и организации\".",
                    ex,
                    AddDocumentWarningType.Unspecified,
                    DCType.Fns);
            }
            catch (DuplicateDocumentException ex)
            {
                // A duplicate is an error, and the hint tells the user to regenerate the file
                // before adding it again.
                throw new AddDocumentErrorException("Такой отчет уже есть в Контур-Экстерн Лайт.",
                    "Если необходимо отправить этот отчет, сформируйте файл заново и добавьте его.", ex);
            }
            catch (WrongTabForReportException ex)
            {
                // The check is an exact type match, so only LandaNexSfrDocument itself gets the
                // fixed "closed" message; a subclass of it falls through to the general
                // wrong-section message.
                if (ex.ParsedDocumentType == typeof(LandaNexSfrDocument))
                    throw new AddDocumentErrorException("Работа с отчетностью СФР закрыта.", ex);
                throw new AddDocumentErrorException(
                    "Форма не подходит для раздела \"Отчеты ФНС\".",
                    "Чтобы отправить этот документ, выберите соответствующий раздел в меню слева и добавьте документ.", ex);
            }
            catch (DocumentException ex)
            {
                // Comes last, so any DocumentException not matched by a more specific clause above
                // ends up here, with the inherited ParsingComment as the hint.
                throw new AddDocumentErrorException(ex.Message, ParsingComment, ex);
            }
        }

        /// <summary>
        /// Builds the warning without throwing it, so each catch site can throw it itself; the
        /// search-criterion text tells the user which organization to add.
        /// </summary>
        private static AddDocumentWarningException GetMissingOrganizationException(
            AccountSelectionException accountSelectionException)
        {
            return new AddDocumentWarningException(
                "Организации нет в Контур-Экстерн Лайт.",
                String.Format(
                    "Добавьте организацию с {0} в список организаций на обслуживании. После этого вы сможете проверить и отправить отчет.",
                    accountSelectionException.CriterionDescription.GetSearchConditionDescription()),
                accountSelectionException,
                AddDocumentWarningType.OrganizationMissing,
                DCType.Fns);
        }

        /// <summary>
        /// Used in place of the base class's label for this document kind.
        /// </summary>
        protected override string DocumentName
        {
            get { return "отчет ФНС"; }
        }
    }
}
