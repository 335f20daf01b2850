/*
 * Serves as the shared first layer for FNS document wrappers: it runs the creation action and
 * converts file-access, missing-file and format failures into AddDocumentErrorException with
 * user-facing text. Subclasses wrap this method to handle account-selection and document-specific
 * failures, and they supply the document name used in ParsingComment. The message constants are
 * public and reused by subclasses for their warnings.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping
{
    public abstract class AddFnsDCWrapper
    {
        public const string AmbiguousOrganizationMessage = "Выбор организации у пользователя неоднозначен";
        public const string AmbiguousAccountMessage = "Выбор пользователя неоднозначен";
        public const string NoSuitableAccountMessage = "Пользователь не найден";
        public const string NoAccountsMessage = "Нет пользователя";
        public const string NoSuitableOrganizationMessage = "Не найдена организация";

        /// <summary>
        /// Exceptions not listed here propagate unchanged to the overriding wrapper or the caller.
        /// </summary>
        public virtual void CreateSafely(Action create, string accountResolutionComment)
        {
            try
            {
                create();
            }
            catch(UnauthorizedAccessException ex)
            {
                throw new AddDocumentErrorException("Недостаточно прав для доступа к файлу", ex);
            }
            catch(System.Security.SecurityException ex)
            {
                throw new AddDocumentErrorException("Недостаточно прав для доступа к файлу", ex);
            }
            catch(System.IO.FileNotFoundException ex)
            {
                throw new AddDocumentErrorException("Файл не найден", ex);
            }
            catch(DocumentFormatException ex)
            {
                // An unknown-content format message is recognised by its text prefix, compared
                // case-insensitively, and reported as an unrecognised form. Any other format error
                // keeps its own message, so changing that wording where the exception is raised
                // would route it to the generic branch.
                if(ex.Message.StartsWithIgnoreCase("Неверный формат документа. Неизвестное содержимое файла"))
                    throw new AddDocumentErrorException("Неизвестная форма.",
                                                        "Не удалось определить форму. Возможно, файл сформирован некорректно.", ex);
                throw new AddDocumentErrorException(ex.Message, "Файл сформирован некорректно. Сформируйте файл заново и добавьте его.", ex);
            }
        }

        protected string ParsingComment
        {
            // DocumentName is abstract, so the text is assembled on each read from the subclass
            // value.
            get { return "Убедитесь, что вы добавляете именно " + DocumentName + ". " + "В случае если это не так, выберите соответствующий тип документооборота и повторите добавление файла."; }
        }

        protected abstract string DocumentName { get; }
    }
}
