/*
 * Exception type handed to integrators, built from a message and optionally the underlying cause;
 * its Data may carry job error details under the key constants below.
 */
using System;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration
{
    public class IntegrationApplicationException : ApplicationException
    {
        public IntegrationApplicationException([NotNull] string message)
            : base(message)
        {
        }

        public IntegrationApplicationException([NotNull] string message, [NotNull] Exception exception)
            : base(message, exception)
        {
        }

        /// <summary>
        /// These keys are filled only for exceptions built for a specific job, so callers must
        /// tolerate their absence from Data.
        /// </summary>
        public const string DataKeyJobErrorDescription = "JobErrorDescription";
        public const string DataKeyJobErrorComment = "JobErrorComment";
        public const string DataKeyJobAssemblyInfo = "JobAssemblyInfo";
        public const string DataKeyJobTechnicalInfo = "JobTechnicalInfo";
    }
}
