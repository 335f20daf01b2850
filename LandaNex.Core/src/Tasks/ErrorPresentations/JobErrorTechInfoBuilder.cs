/*
 * Assembles a plain-text technical report for a failed job: job identification lines, the full
 * exception text, tech information from an exception located through the injected finder, the user
 * environment description, and two optional parameters attached to the exception (server name and
 * server headers). Build checks its three arguments and then fills one StringBuilder through the
 * private helpers. The order of the report sections is exactly the order of the calls in Build.
 */
using System;
using System.Text;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Exceptions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ErrorPresentations
{
    public class JobErrorTechInfoBuilder : IJobErrorTechInfoBuilder
    {
        private readonly IInnerExceptionFinder innerExceptionFinder;

        public JobErrorTechInfoBuilder([NotNull] IInnerExceptionFinder innerExceptionFinder)
        {
            this.innerExceptionFinder = innerExceptionFinder ?? throw new ArgumentNullException(nameof(innerExceptionFinder));
        }

        /// <summary>
        /// Throws ArgumentNullException for any null argument before anything is written, so a
        /// partial report is never returned.
        /// </summary>
        public string Build(IJob job, Exception exception, IUserEnvironment userEnvironment)
        {
            if (job == null)
                throw new ArgumentNullException(nameof(job));
            if (exception == null)
                throw new ArgumentNullException(nameof(exception));
            if (userEnvironment == null)
                throw new ArgumentNullException(nameof(userEnvironment));

            var s = new StringBuilder();
            AppendJobInformation(s, job, exception);
            s.AppendLine(exception.ToString());
            s.AppendLine();
            // The finder may return null when no exception of that kind is found;
            // AddExceptionTechInformation then writes nothing.
            AddExceptionTechInformation(s, innerExceptionFinder.FindFirst<IExceptionWithTechInformation>(exception));
            s.AppendLine(userEnvironment.GetEnvironmentInfo());

            // Each of these lines is written only when the exception carries a value for that
            // parameter, so the report may end right after the environment info.
            AppendAdditionalExceptionInformation(s, exception, AdditionExceptionParams.ServerName, "Сервер");
            AppendAdditionalExceptionInformation(s, exception, AdditionExceptionParams.ServerXHeaders, "Заголовки сервера");
            return s.ToString();
        }

        /// <summary>
        /// Writes at most one kind of job header. A request package job gets five package fields
        /// and returns. A RequestLandaNexDocflowJobBase that failed with DocflowSavingException
        /// gets that exception's TechnicalInformation and returns. Any other job, including a
        /// docflow job with a different exception, reaches the IDCJob check and gets only its
        /// circulation id. A job matching none of these writes nothing.
        /// </summary>
        private void AppendJobInformation(StringBuilder sb, IJob job, Exception exception)
        {
            if (job is IRequestPackageJob)
            {
                var packageInfo = ((IRequestPackageJob)job).PackageInfo;
                sb.AppendLine("TransactionName: " + packageInfo.TransactionName);
                sb.AppendLine($"DCType: {packageInfo.DCType}");
                sb.AppendLine($"DocumentCirculationId: {packageInfo.DCId}");
                sb.AppendLine($"PackageId: {packageInfo.PackageId}");
                sb.AppendLine($"PackageDateTime: {packageInfo.PackageDateTime}");
                return;
            }

            if (job is RequestLandaNexDocflowJobBase)
            {
                var docflowException = exception as DocflowSavingException;
                if (docflowException != null)
                {
                    sb.AppendLine(docflowException.TechnicalInformation);
                    return;
                }
            }

            var dcJob = job as IDCJob;
            if (dcJob != null)
            {
                sb.AppendLine($"DocumentCirculationId: {dcJob.DCId}");
            }
        }

        /// <summary>
        /// A null exception or whitespace-only text leaves the report unchanged. Otherwise a blank
        /// line follows the text to separate it from the environment info.
        /// </summary>
        private void AddExceptionTechInformation(StringBuilder sb, IExceptionWithTechInformation exception)
        {
            if (exception == null || string.IsNullOrWhiteSpace(exception.TechInformation))
                return;

            sb.AppendLine(exception.TechInformation);
            sb.AppendLine();
        }

        /// <summary>
        /// For example, the value "srv1" with title "Сервер" produces "Сервер: srv1.". A null value
        /// skips the line, but an empty string still writes the title followed by ": .".
        /// </summary>
        private void AppendAdditionalExceptionInformation(StringBuilder sb, Exception exception, AdditionExceptionParam<string> param, string title)
        {
            var paramValue = exception.FindParam(param);
            if (paramValue != null)
                sb.AppendLine(title + ": " + paramValue + ".");
        }
    }
}
