/*
 * Runs a statistics-report creation action and turns any exception it throws into an
 * AddDocumentErrorException with a user-facing message, plus a hint in most cases. Unlike the FNS
 * wrapper, every failure becomes an error and never a warning, because a final catch-all wraps
 * anything not matched earlier. The constant strings hold the longer hints for format, file-name,
 * OKPO-resolution and unknown-form failures.
 */
using System;
using System.IO;
using System.Security;
using Kontur.FormsClassification.Resolver;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping
{
    public class AddStatDCWrapper : IAddStatDCWrapper
    {
        /// <summary>
        /// Hint for ResolveException, listing likely causes that mostly concern the OKPO value or
        /// outdated organization data.
        /// </summary>
        private const string resolveComment =
            "Возможные причины, по которым отчет не может быть добавлен:\r\n" +
            "1. В отчете указано неправильное значение ОКПО. В этом случае отредактируйте отчет. \r\n" +
            "2. В реквизитах организации, за которую подготовлен отчет, не указано значение ОКПО. В этом случае укажите его в системе «Контур-Экстерн» (меню «Реквизиты плательщика»). \r\n" +
            "3. Информация по пользователю в «К-Э Лайт» не обновлена. В этом случае обновите ее (меню «Настройки/Пользователи и организации», кнопка «Обновить»). \r\n" +
            "4. Организация, за которую подготовлен отчет, не добавлена в список организаций на обслуживании в «Контур-Экстерн». В этом случае добавьте ее и укажите для нее значение ОКПО.";

        private const string formatComment =
            "Возможно, вы добавляете документ другого типа документооборота, в этом случае выберите соответствующий режим. Кнопки переключения режимов находятся в левом нижнем углу главного окна программы. В ином случае необходимо заново сформировать отчет в соответствии с требованиями формата.";

        private const string filenameComment =
            "По содержимому отчета не удалось сформировать имя файла. Возможно, в файле отсутствует один или несколько обязательных атрибутов: code, okpo, period, year.";
				
		private const string unknownGFVComment = 
			" Возможные причины, по которым файл не может быть добавлен:\r\n" +
			"1. Файл является одной из форм статотчетности, поддержка которых еще не реализована в «К-Э Лайт». В этом случае для отправки файла воспользуйтесь системой «Контур-Экстерн».\r\n" +
			"2. Файл является формой статотчетности, однако, сформирован некорректно. В этом случае сформируйте отчет в соответствии с требованиями формата.";

        /// <summary>
        /// Returns nothing; success means only that create finished without throwing. An
        /// AddDocumentErrorException thrown by create is not passed through but caught by the final
        /// clause and wrapped again.
        /// </summary>
        public void CreateSafely(Action create)
        {
            try
            {
                create();
            }
            catch (UnauthorizedAccessException ex)
            {
                // Both access-permission failures share one message with no hint.
                throw new AddDocumentErrorException("Недостаточно прав для доступа к файлу", ex);
            }
            catch (SecurityException ex)
            {
                throw new AddDocumentErrorException("Недостаточно прав для доступа к файлу", ex);
            }
            catch (FileNotFoundException ex)
            {
                throw new AddDocumentErrorException("Файл не найден", ex);
            }
            catch (NoSuitableAccountException ex)
            {
                // Account and organization selection failures reuse the exception's own short
                // message and comment; ambiguous organization is the exception and passes only its
                // Message.
                throw new AddDocumentErrorException(ex.ShortMessage, ex.Comment, ex);
            }
            catch (NoSuitableOrganizationException ex)
            {
                throw new AddDocumentErrorException(ex.ShortMessage, ex.Comment, ex);
            }
            catch (AmbiguousAccountSelectionException ex)
            {
                throw new AddDocumentErrorException(ex.ShortMessage, ex.Comment, ex);
            }
            catch (AmbiguousOrganizationSelectionException ex)
            {
                throw new AddDocumentErrorException(ex.Message, ex);
            }
            catch (DocumentException ex)
            {
                // C# does not allow a catch clause that an earlier one already covers, so the
                // exception types caught after this point cannot be subclasses of
                // DocumentException.
                throw new AddDocumentErrorException(ex.Message, ex);
            }
            catch (DocumentFormatException ex)
            {
                // Raised when the file does not parse as a statistics form; formatComment suggests
                // switching to another document mode or rebuilding the report.
                throw new AddDocumentErrorException("Файл не является формой статотчетности.", formatComment, ex);
            }
            catch (StatReportMissingOkpoException ex)
            {
                throw new AddDocumentErrorException(ex.Message,
                    "В содержимом отчета значение ОКПО не указано или заполнено некорректно.", ex);
            }
            catch (StatReportEmptyFileNameException ex)
            {
                // Raised when no file name could be built from the report content; filenameComment
                // lists the required attributes.
                throw new AddDocumentErrorException(ex.Message, filenameComment, ex);
            }
            catch (ResolveException ex)
            {
                throw new AddDocumentErrorException(ex.Message, resolveComment, ex);
            }
            catch (StatReportUnknownGfvException ex)
            {
                throw new AddDocumentErrorException(ex.Message, unknownGFVComment, ex);
            }
            catch (StatReportReportingPeriodException ex)
            {
                throw new AddDocumentErrorException(ex.Message,
                    "По содержимому отчета не удалось определить отчетный период. Возможно, значения кода и года отчетного периода не указаны или заполнены некорректно.",
                    ex);
            }
            catch (StatReportPeriodCodeException ex)
            {
                throw new AddDocumentErrorException(ex.Message,
                    "В содержимом отчета значение кода отчетного периода не указано или заполнено некорректно.", ex);
            }
            catch (Exception ex)
            {
                throw new AddDocumentErrorException(ex.Message, ex);
            }
        }
    }
}
