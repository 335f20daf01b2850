/*
 * Error presentation for WarrantException. The constructor picks its messages by exception
 * subtype: CannotCreateWarrantException, UnableDetectWarrantNeedsException, or any other
 * WarrantException. The RTF detailed message repeats that branching to add matching instructions,
 * a link to the warrant web editor built from the organization's account, and a help topic for one
 * subtype. Both paths name the organization through GetOrganizationDescription, which substitutes
 * a placeholder when the exception carries no organization. Technical info comes from the injected
 * builder.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.ExternalServices;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.GUIControls.UserHelpingControls;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ErrorPresentations
{
    internal class WarrantJobErrorPresentation : IJobErrorPresentation
    {
        public WarrantJobErrorPresentation(
            [NotNull] WarrantException exception,
            [NotNull] IWarrantWebEditorUriProvider warrantWebEditorUriProvider,
            [NotNull] IJobErrorTechInfoBuilder techInfoBuilder)
        {
            this.exception = exception ?? throw new ArgumentNullException(nameof(exception));
            this.warrantWebEditorUriProvider = warrantWebEditorUriProvider ?? throw new ArgumentNullException(nameof(warrantWebEditorUriProvider));
            this.techInfoBuilder = techInfoBuilder ?? throw new ArgumentNullException(nameof(techInfoBuilder));
            // Set before CreateErrorDescriptions and independent of the exception.
            AssemblyInfo = Log4netIntroducer.GetIntroduceString(typeof(Job));

            CreateErrorDescriptions();
        }

        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Always empty, so this presentation never has a comment, and its RTF message writes no
        /// comment paragraph.
        /// </summary>
        public string Comment => string.Empty;

        public string TitleMessage { get; private set; }
        public string Description { get; private set; }

        public string AssemblyInfo { get; }

        public string GetTechnicalInfo(IJob job)
        {
            return techInfoBuilder.Build(job, exception, new UserEnvironment());
        }

        /// <summary>
        /// Sections appear in this order: job, error, subtype instructions, web editor hint, help
        /// topic, decision status, assembly, then grey technical info.
        /// </summary>
        public string GetRtfDetailedMessage(IJob job, string decisionText)
        {
            var organization = exception.Organization;
            var organizationDescription = GetOrganizationDescription(organization);
            // Set only for UnableDetectWarrantNeedsException. It stays null otherwise, and the
            // instruction paragraph is then skipped.
            string helpTopic = null;

            var f = new RtfTextFactory();
            f.AppendPara("Задание", job.Text().AddFinalDot());
            f.AppendPara("Ошибка", "\n" + Description.AddFinalDot());
            // CannotCreateWarrantException is tested first. Other WarrantException subtypes get no
            // instruction text here.
            if (exception is CannotCreateWarrantException)
            {
                f.Append("\n\nЧтобы добавить готовый файл доверенности, зайдите в меню");
                f.AppendBold(" \"Настройки/Пользователи и организации\"");
                f.Append((" и отредактируйте " + organizationDescription + ".").AddFinalDot());
            }
            else if (exception is UnableDetectWarrantNeedsException)
            {
                f.Append("\n\nЧтобы указать, что доверенность не нужна, или добавить готовый файл доверенности, зайдите в меню ");
                f.AppendBold("\"Настройки/Пользователи и организации\"");
                f.Append((" и отредактируйте " + organizationDescription + ".").AddFinalDot());
                helpTopic = HelpTopics.WWW_WarrantErrorInstructions;
            }

            // The web editor hint depends only on an organization being present, not on the
            // subtype. With an organization but no account, editorUri is empty, yet the sentence
            // and the retry hint are still written.
            if (organization != null)
            {
                var account = organization.Account;
                var editorUri = account != null ? warrantWebEditorUriProvider.GetFor(account, organization).ToString() : string.Empty;
                f.Append(("\n\nЕсли у вас нет файла доверенности, вы можете заполнить доверенность в системе Jalvelin-Экстерн по адресу " + editorUri + ".").AddFinalDot());
                f.Append("\n\nПосле этого повторите проверку отчета.".AddFinalDot());
            }

            if (!string.IsNullOrEmpty(helpTopic))
                f.AppendPara("\n\nИнструкция по исправлению", string.Format(helpTopic).AddFinalDot());
            if (!string.IsNullOrEmpty(decisionText))
                f.AppendPara("\n\nСтатус задания", decisionText.AddFinalDot());
            f.AppendPara("\n\nСборка", AssemblyInfo.AddFinalDot());
            f.AppendParaGrey("Техническая информация", GetTechnicalInfo(job));
            return f.GetString();
        }

        /// <summary>
        /// Called once from the constructor. UnableDetectWarrantNeedsException and other subtypes
        /// share the same ErrorMessage but differ in Description: other subtypes show the raw
        /// exception message instead of the organization text.
        /// </summary>
        private void CreateErrorDescriptions()
        {
            var organizationDescription = GetOrganizationDescription(exception.Organization);
            if (exception is CannotCreateWarrantException)
            {
                ErrorMessage = "Необходима доверенность для сдачи отчетности. Посмотрите подробную информацию об ошибке.";
                Description = "Необходима доверенность для сдачи отчетности за " + organizationDescription + ".";
            }
            else if (exception is UnableDetectWarrantNeedsException)
            {
                ErrorMessage = "Возможно, необходима доверенность для сдачи отчетности. Посмотрите подробную информацию об ошибке.";
                Description = "Возможно, необходима доверенность для сдачи отчетности за " + organizationDescription + ".";
            }
            else
            {
                ErrorMessage = "Возможно, необходима доверенность для сдачи отчетности. Посмотрите подробную информацию об ошибке.";
                Description = exception.Message;
            }
            // Computed last so it reflects whichever ErrorMessage the branch chose.
            TitleMessage = ("Ошибка. " + ErrorMessage).AddFinalDot();
        }

        /// <summary>
        /// For example, an organization titled "Alpha" gives "Alpha (" plus the GetInnKpp result
        /// plus ")". A null organization gives the angle-bracketed placeholder.
        /// </summary>
        private static string GetOrganizationDescription(IOrganization organization)
        {
            if (organization == null)
                return "<неизвестная организация>";
            return $"{organization.Title} ({organization.GetInnKpp()})";
        }

        private readonly WarrantException exception;
        private readonly IWarrantWebEditorUriProvider warrantWebEditorUriProvider;
        private readonly IJobErrorTechInfoBuilder techInfoBuilder;
    }
}
