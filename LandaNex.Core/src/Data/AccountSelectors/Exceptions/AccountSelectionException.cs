/*
 * Defines the errors raised when an account and organization cannot be picked unambiguously, all
 * derived from one base that carries the search criterion description. Most constructors build
 * Message from a static condition text, optionally joined by a newline to a hint, and several keep
 * those two halves apart as ShortMessage and Comment. Several also set HelpLink to a help topic
 * and attach organization keys, InnKpp strings, reg numbers or ids through AddParam, some only
 * when the value is present. The selectors in this group either return these from their empty-list
 * hooks or throw them directly.
 */
using System;
using System.Net.Sockets;
using System.Security.Authentication;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.GUIControls.UserHelpingControls;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Exceptions
{
    /// <summary>
    /// Base for every error in this group; the constructor is protected, so only derived types
    /// create it. CriterionDescription can be null: NoAccountsException and
    /// OrganizationNotFoundException pass null, as does AmbiguousOrganizationSelectionException
    /// when built from a plain description string.
    /// </summary>
    public class AccountSelectionException : ApplicationException
    {
        protected AccountSelectionException(string message, IAccountSearchCriterionDescription criterionDescription)
            : base(message)
        {
            CriterionDescription = criterionDescription;
        }

        public IAccountSearchCriterionDescription CriterionDescription { get; }
    }
}

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Exceptions
{
    /// <summary>
    /// Raised when no account exists at all, so there is no criterion to report and the description
    /// is null; the message tells the user to add a user in the settings menu, and HelpLink points
    /// to the no-account FAQ topic.
    /// </summary>
    public class NoAccountsException : AccountSelectionException
    {
        public NoAccountsException() 
            :base(@"Нет пользователя. Зайдите в меню ""Настройки/Пользователи и организации"" и добавьте пользователя.", null)
        {
            HelpLink = HelpTopics.FAQ_NoAccount;
        }
    }

    public sealed class NoSuitableAccountException : AccountSelectionException
    {
        /// <summary>
        /// Short form for the case where no matching account was found at all: AccountIsDisabled is
        /// false and Account is null.
        /// </summary>
        public NoSuitableAccountException([NotNull] IAccountSearchCriterionDescription criterion, [NotNull] string addText)
            : this(criterion, addText, false, null)
        {
        }

        /// <summary>
        /// Both constructors need a non-null criterion, which is read for the condition text and
        /// for OrganizationKey. Message is the condition line, a newline and addText, while
        /// ShortMessage and Comment keep those two parts separately; for addText "Try again",
        /// Message is "&lt;condition&gt;" newline "Try again", ShortMessage is "&lt;condition&gt;"
        /// and Comment is "Try again".
        /// </summary>
        public NoSuitableAccountException([NotNull] IAccountSearchCriterionDescription criterion, [NotNull] string addText, bool accountIsDisabled, IAccount account)
            : base(GetConditionMessage(criterion) + "\n" + addText, criterion)
        {
            ShortMessage = GetConditionMessage(criterion);
            Comment = addText;
            HelpLink = HelpTopics.FAQ_NoAccount;
            var orgKey = criterion.OrganizationKey;
            // The organization key is attached as an extra parameter only when it is non-empty.
            if (!string.IsNullOrEmpty(orgKey))
                this.AddParam(AdditionExceptionParams.OrganizationKey, orgKey);
            AccountIsDisabled = accountIsDisabled;
            Account = account;
        }

        public string ShortMessage { get; }

        public string Comment { get; }

        /// <summary>
        /// True when a matching account exists but is disabled; Account then holds that account.
        /// </summary>
        public bool AccountIsDisabled { get; }

        public IAccount Account { get; }

        private static string GetConditionMessage(IAccountSearchCriterionDescription criterion)
        {
            return "Не удается найти организацию с условием: " + criterion.GetSearchConditionDescription() + ".";
        }
    }

    public sealed class NoSuitableOrganizationException : AccountSelectionException
    {
        /// <summary>
        /// Used when the criterion is tied to an account but none of its organizations match; the
        /// account title and the organization key are attached only when present.
        /// </summary>
        public NoSuitableOrganizationException(IAccountSearchCriterionDescription criterion, string addText)
            : base(GetConditionMessage(criterion) + "\n" + addText, criterion)
        {
            ShortMessage = GetConditionMessage(criterion);
            Comment = addText;
            HelpLink = HelpTopics.WWW_NoSuitableOrganization;
            if (criterion?.Account != null)
                this.AddParam(AdditionExceptionParams.Account, criterion.Account.Title);
            var orgKey = criterion?.OrganizationKey;
            if (!string.IsNullOrEmpty(orgKey))
                this.AddParam(AdditionExceptionParams.OrganizationKey, orgKey);
        }

        public string ShortMessage { get; private set; }
        public string Comment { get; private set; }

        private static string GetConditionMessage(IAccountSearchCriterionDescription criterion)
        {
            return "Не удается найти организацию с условием: " + criterion.GetSearchConditionDescription() + ".";
        }
    }

    /// <summary>
    /// Raised when several accounts fit the criterion. Comment is always the fixed advice to leave
    /// only one user active, and ShortMessage is the two-line condition text without that advice.
    /// </summary>
    public class AmbiguousAccountSelectionException : AccountSelectionException
    {
        private const string recommendation =
            "Зайдите в меню \"Настройки/Пользователи и организации\" и оставьте активным только того" +
            " пользователя, под которым хотите принять документ.";

        public AmbiguousAccountSelectionException(IAccountSearchCriterionDescription criterion)
            : base(GetConditionMessage(criterion) + "\n" + recommendation, criterion)
        {
            ShortMessage = GetConditionMessage(criterion);
            Comment = recommendation;
        }

        public string ShortMessage { get; private set; }
        public string Comment { get; private set; }

        private static string GetConditionMessage(IAccountSearchCriterionDescription criterion)
        {
            var criterionDescription = criterion.GetSearchConditionDescription();
            return
                "Не удается однозначно выбрать пользователя для организации с условием: " + criterionDescription + ".\n"
                + "Есть несколько подходящих пользователей.";
        }
    }

    public class AmbiguousOrganizationSelectionException : AccountSelectionException
    {
        /// <summary>
        /// Builds the message from the criterion description and the account title.
        /// </summary>
        public AmbiguousOrganizationSelectionException(IAccountSearchCriterionDescription criterion, IAccount account)
            : this(GetConditionMessage(criterion.GetSearchConditionDescription(), account.Title), criterion, account)
        {
        }

        /// <summary>
        /// Uses conditionDescription as the entire message, without the account wording, and
        /// records no criterion.
        /// </summary>
        public AmbiguousOrganizationSelectionException(string conditionDescription, IAccount account)
            : this(conditionDescription, null, account)
        {
        }

        private AmbiguousOrganizationSelectionException(string message, IAccountSearchCriterionDescription criterion, IAccount account)
            : base(message, criterion)
        {
            // Every constructor path reads account.Title here, so account must be non-null.
            AccountDescription = account.Title;
        }

        public string AccountDescription { get; }

        private static string GetConditionMessage(string conditionDescription, string accountDescription)
        {
            return "Для пользователя \"" + accountDescription + "\" найдено несколько организаций с условием: " + conditionDescription + ".";
        }
    }

    public class OrganizationNotFoundException : AccountSelectionException
    {
        /// <summary>
        /// The message includes the organization id and the account's UI string; no criterion is
        /// recorded.
        /// </summary>
        public OrganizationNotFoundException(IAccount account, Guid organizationId)
            : base(string.Format("Организация с id '{0}' не найдена для учетной записи '{1}'", organizationId, account.ToUIString()), null)
        {
        }
    }

    public sealed class WrongOrganizationRegNumberException : AccountSelectionException
    {
        /// <summary>
        /// Derives InnKpp and title from the organization and delegates, then also attaches the
        /// organization id; that parameter is added after the chained constructor has added the
        /// InnKpp one.
        /// </summary>
        public WrongOrganizationRegNumberException(IAccountSearchCriterionDescription criterion, string regNumber, Subjects.IOrganization organization)
            : this(criterion, regNumber, new InnKpp(organization.Inn, organization.Kpp), organization.Title)
        {
            this.AddParam(AdditionExceptionParams.OrganizationId, organization.OrganizationId.ToString());
        }

        /// <summary>
        /// regNumber is kept in RegNumber but does not appear in the message, which names only the
        /// search condition.
        /// </summary>
        public WrongOrganizationRegNumberException(IAccountSearchCriterionDescription criterion, string regNumber, InnKpp innKpp, string title)
            : base(GetConditionMessage(criterion) + "", criterion)
        {
            HelpLink = HelpTopics.FAQ_NoAccount;
            InnKpp = innKpp;
            Title = title;
            RegNumber = regNumber;
            this.AddParam(AdditionExceptionParams.OrganizationInnKpp, innKpp.ToShortString());
        }
        
        public InnKpp InnKpp { get; }

        public string Title { get; }

        public string RegNumber { get; }

        private static string GetConditionMessage(IAccountSearchCriterionDescription criterion)
        {
            return "Не удалось найти организацию с условием: " + criterion.GetSearchConditionDescription() + ".";
        }
    }

    public sealed class NoSuitablePfrAccountException : AccountSelectionException
    {
        /// <summary>
        /// The message is built from regNumber alone and asks the user to refresh the user data;
        /// the organization key is attached only when it is non-empty.
        /// </summary>
        public NoSuitablePfrAccountException([NotNull] IAccountSearchCriterionDescription criterion, [NotNull] string regNumber)
            : base(GetConditionMessage(regNumber) + "", criterion)
        {
            HelpLink = HelpTopics.FAQ_NoAccount;
            var orgKey = criterion.OrganizationKey;
            if (!string.IsNullOrEmpty(orgKey))
                this.AddParam(AdditionExceptionParams.OrganizationKey, orgKey);
        }

        private static string GetConditionMessage(string regNumber)
        {
            return "Не удалось найти организацию с регистрационным номером \"" + regNumber + "\". Возможно, соответствующая информация в программе еще не успела обновиться. Попробуйте обновить информацию для вашего пользователя в меню \"Настройки/Пользователи и организации\".";
        }
    }

    public sealed class NoSuitablePfrOrganizationException : AccountSelectionException
    {
        public NoSuitablePfrOrganizationException([NotNull] IAccountSearchCriterionDescription criterion, InnKpp innKpp, [NotNull] string regNumber)
            : base(GetConditionMessage(regNumber) + "", criterion)
        {
            // A null regNumber throws ArgumentNullException here, after the base message has
            // already been built.
            RegNumber = regNumber ?? throw new ArgumentNullException(nameof(regNumber));
            this.AddParam(AdditionExceptionParams.OrganizationInnKpp, innKpp.ToShortString());
            this.AddParam(AdditionExceptionParams.OrganizationRegNumber, RegNumber);
        }

        public string RegNumber { get; }

        private static string GetConditionMessage(string regNumber)
        {
            return "Не удалось найти организацию с регистрационным номером \"" + regNumber + "\". Возможно, соответствующая информация в программе еще не успела обновиться. Попробуйте обновить информацию для вашего пользователя в меню \"Настройки/Пользователи и организации\".";
        }
    }

    public sealed class OrganizationBlockedException : AccountSelectionException
    {
        /// <summary>
        /// The organization supplies InnKpp, title and the registration reason, and its InnKpp is
        /// attached as a parameter; the message itself names only regNumber.
        /// </summary>
        public OrganizationBlockedException([NotNull] IAccountSearchCriterionDescription criterion, string regNumber, Subjects.PFR.IPFROrganization organization)
            : base(GetConditionMessage(regNumber), criterion)
        {
            RegNumber = regNumber;
            InnKpp = new InnKpp(organization.Inn, organization.Kpp);
            WhyNeedRegistration = organization.WhyNeedsRegistration;
            Title = organization.Title;
            this.AddParam(AdditionExceptionParams.OrganizationInnKpp, InnKpp.ToShortString());
        }

        public string RegNumber { get; }

        public string WhyNeedRegistration { get; }

        public string Title { get; }

        public InnKpp InnKpp { get; }

        private static string GetConditionMessage(string regNumber)
        {
            return "Организация с регистрационным номером \"" + regNumber + "\" заблокирована.";
        }
    }
}
