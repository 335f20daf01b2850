/*
 * Turns caught exceptions into IntegrationApplicationException whose message lists every exception
 * in the inner chain with its stack trace. The job variants prefix that text with the description
 * from JobErrorPresentationFactory. When a job is known, they also store that presentation's
 * description, comment, assembly info and technical info in Data under the key constants. Queue
 * errors take the same path without a job, so they get no such entries.
 */
using System;
using System.Text;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ErrorPresentations;
using TelnoVik.GARLENOR.LandaNex.Tools.Exceptions;

namespace TelnoVik.GARLENOR.LandaNex.Integration
{
    internal static class IntergrationExceptionFactory
    {
        public static IntegrationApplicationException Create([NotNull] Exception exception)
        {
            return new IntegrationApplicationException(GetMessages(exception), exception);
        }

        public static IntegrationApplicationException CreateJobDescriptorException([NotNull] IJob job)
        {
            // A job without an exception yields null, so callers must check the result before
            // throwing it.
            if (job.Exception == null)
                return null;
            return CreateJobException(job.Exception, job);
        }

        public static IntegrationApplicationException CreateJobQueueException([NotNull] Exception exception)
        {
            return CreateJobException(exception);
        }

        private static IntegrationApplicationException CreateJobException([NotNull] Exception exception, [CanBeNull] IJob job = null)
        {
            IJobErrorPresentation errorPresentation = new JobErrorPresentationFactory().Create(exception);
            // Example: description 'Timeout' gives 'Timeout', a newline, then the chain text; a
            // null or empty description leaves the chain text alone.
            var jobException = new IntegrationApplicationException(string.IsNullOrEmpty(errorPresentation.Description)
                                                                       ? GetMessages(exception)
                                                                       : errorPresentation.Description + "\n" + GetMessages(exception),
                                                                   exception);
            // Only job-bound errors get Data entries, since GetTechnicalInfo needs the job, which
            // queue errors lack.
            if (job != null)
            {
                jobException.Data[IntegrationApplicationException.DataKeyJobErrorDescription] = errorPresentation.Description;
                jobException.Data[IntegrationApplicationException.DataKeyJobErrorComment] = errorPresentation.Comment;
                jobException.Data[IntegrationApplicationException.DataKeyJobAssemblyInfo] = errorPresentation.AssemblyInfo;
                jobException.Data[IntegrationApplicationException.DataKeyJobTechnicalInfo] = errorPresentation.GetTechnicalInfo(job);
            }
            return jobException;
        }

        private static string GetMessages([NotNull] Exception exception)
        {
            var sb = new StringBuilder();
            // Walks from the outer exception inward; example: an outer exception with message 'x'
            // gives 'FullTypeName: x' and then its stack trace, and an inner exception with an
            // empty Message appears as its full type name alone.
            for(var e = exception; e != null; e = e.InnerException)
            {
                sb.AppendLine(string.IsNullOrEmpty(e.Message) ? e.GetType().FullName : e.GetType().FullName + ": " + e.Message);
                // StackTrace is null for an exception that was never thrown, so it is skipped
                // rather than adding a blank line.
                sb.AppendLineNotEmpty(e.StackTrace);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Private extension, so it is usable only inside this class.
        /// </summary>
        private static void AppendLineNotEmpty(this StringBuilder stringBuilder, string message)
        {
            if (!string.IsNullOrEmpty(message))
                stringBuilder.AppendLine(message);
        }
    }
}
