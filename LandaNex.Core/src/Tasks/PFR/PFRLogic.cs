/*
 * Gives subclasses a guard that throws ApplicationException when an organization still needs
 * registration. The message names the organization, gives the reason from WhyNeedsRegistration and
 * points to the settings menu for editing it.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public class PFRLogic
    {
        protected static void CheckIfNeedRegistration(IPFROrganization organization)
        {
            if (organization.NeedsRegistration)
                throw new ApplicationException(
                    "Не удалось отправить документы за организацию " + organization.GetFullTitle() + ". " +
                    organization.WhyNeedsRegistration +
                    ". Отредактируйте информацию об организации с помощью меню \"Настройки/Пользователи и организации\"."
                    );
        }
    }
}
