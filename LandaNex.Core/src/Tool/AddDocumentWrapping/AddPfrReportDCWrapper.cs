/*
 * Wraps the creation of a PFR report document, converting organization lookup failures into
 * warnings and a blocked organization into an error, all built around the registration number
 * carried by the exception. It does not derive from the FNS wrapper, so file-access, format and
 * other document failures pass through unchanged.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping
{
    public class AddPfrReportDCWrapper : IAddPfrReportDCWrapper
    {
        public void CreateSafely(Action create)
        {
            // The null check runs before the try, so a missing action fails with
            // ArgumentNullException rather than being wrapped.
            if(create == null)
                throw new ArgumentNullException(nameof(create));
            try
            {
                create();
            }
            catch(NoSuitablePfrOrganizationException ex)
            {
                // The comment quotes both the registration number and the criterion description,
                // so the user can see which pair failed to match.
                throw new AddDocumentWarningException("Организации нет в Акме-Экстерн Лайт.", "Не удалось найти организацию с регистрационным номером \"" + ex.RegNumber + "\" и \"" +
                                                                                                 ex.CriterionDescription.GetSearchConditionDescription() + "\". Добавьте организацию для отправки отчета.", ex, AddDocumentWarningType.OrganizationMissing, DCType.Pfr);
            }
            catch(WrongOrganizationRegNumberException ex)
            {
                // Unlike the case above, the exception carries the organization's Title and
                // InnKpp, which the comment uses to point to the record to edit. The warning type
                // is WrongRegistrationNumber.
                throw new AddDocumentWarningException("Регистрационный номер в Акме.Экстерн Лайт не заполнен или отличается.",
                                                      $"Не удалось найти организацию с регистрационным номером \"{ex.RegNumber}\". Отредактируйте информацию для отчетности ПФР у организации \"{ex.Title}\" ({ex.InnKpp}) в меню “Настройки/Пользователи и организации.",
                                                      ex,
                                                      AddDocumentWarningType.WrongRegistrationNumber,
                                                      DCType.Pfr);
            }
            catch(OrganizationBlockedException ex)
            {
                // This is an error, and the whole text goes into the message with a null comment.
                // The exception's WhyNeedRegistration text sits between the number and the editing
                // advice.
                throw new AddDocumentErrorException($"Не удалось добавить документы за организацию c регистрационным номером \"{ex.RegNumber}\". {ex.WhyNeedRegistration}. " +
                                                    $"Отредактируйте информацию для отчетности ПФР у организации \"{ex.Title}\" ({ex.InnKpp}) в меню “Настройки/Пользователи и организации.",
                                                    null,
                                                    ex);
            }
        }
    }
}
