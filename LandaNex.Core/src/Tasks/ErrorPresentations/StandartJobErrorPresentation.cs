/*
 * Default error presentation for a failed job. The constructor derives all display texts from the
 * exception once, and GetRtfDetailedMessage lays them out with the job text, an optional comment
 * and decision text, the assembly info and the technical report. The technical report comes from
 * the injected builder and is rebuilt on every GetTechnicalInfo call with a new UserEnvironment.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ErrorPresentations
{
    internal class StandartJobErrorPresentation : IJobErrorPresentation
    {
        public StandartJobErrorPresentation(
            [NotNull] Exception exception,
            [NotNull] IJobErrorTechInfoBuilder techInfoBuilder)
        {
            if (exception == null)
                throw new ArgumentNullException(nameof(exception));
            if (techInfoBuilder == null)
                throw new ArgumentNullException(nameof(techInfoBuilder));

            this.exception = exception;
            this.techInfoBuilder = techInfoBuilder;
            // Joins the exception message with the AdditionTopMessage parameter through
            // TextHelper.AppendLine. Description reuses the same text, and TitleMessage puts a
            // prefix in front of it.
            ErrorMessage = TextHelper.AppendLine(exception.Message, exception.FindParam(AdditionExceptionParams.AdditionTopMessage));
            TitleMessage = ("Ошибка. " + ErrorMessage).AddFinalDot();
            Description = ErrorMessage;
            AssemblyInfo = Log4netIntroducer.GetIntroduceString(typeof(Job));

            // Runs after the field assignments because SetComment reads the stored exception
            // field.
            SetComment();
        }

        public string ErrorMessage { get; }
        public string TitleMessage { get; }
        public string Description { get; }

        /// <summary>
        /// Stays null when no IExceptionWithComment is found, and the RTF message then leaves out
        /// the comment paragraph.
        /// </summary>
        public string Comment { get; private set; }

        public string AssemblyInfo { get; }

        public string GetTechnicalInfo(IJob job)
        {
            return techInfoBuilder.Build(job, exception, new UserEnvironment());
        }

        public string GetRtfDetailedMessage(IJob job, string decisionText)
        {
            var f = new RtfTextFactory();
            f.AppendPara("Задание", job.Text().AddFinalDot());
            f.AppendPara("Ошибка", Description.AddFinalDot());
            // Comment and decision text are optional paragraphs: null or empty values omit them.
            if (!string.IsNullOrEmpty(Comment))
                f.AppendPara("Комментарий", Comment.AddFinalDot());
            if (!string.IsNullOrEmpty(decisionText))
                f.AppendPara("Статус задания", decisionText.AddFinalDot());
            f.AppendPara("Сборка", AssemblyInfo.AddFinalDot());
            // The grey technical paragraph always comes last and calls the builder again, so it
            // reflects the environment at render time.
            f.AppendParaGrey("Техническая информация", GetTechnicalInfo(job));
            return f.GetString();
        }

        private void SetComment()
        {
            var exceptionWithComment = exception.FindInnerException<IExceptionWithComment>();
            if (exceptionWithComment != null)
                Comment = exceptionWithComment.Comment;
        }

        private readonly Exception exception;
        private readonly IJobErrorTechInfoBuilder techInfoBuilder;
    }
}
