/*
 * Runs a caller's delegate and, if it throws, looks for an extern API HTTP service error inside
 * the exception. Two kinds of that error are replaced by domain exceptions that carry the server
 * message and the organization. Any other failure is rethrown unchanged.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi
{
    public class ApiServiceExceptionDetector : IApiServiceExceptionDetector
    {
        public T Run<T>(Func<T> func, IOrganization organization)
        {
            try
            {
                return func();
            }
            catch (Exception e)
            {
                var knownException = FindKnownApiServiceException(e, organization);
                if (knownException != null)
                {
                    throw knownException;
                }
                // A bare throw rethrows the original exception and keeps its stack trace when no
                // mapping applies.
                throw;
            }
        }

        private static Exception FindKnownApiServiceException(Exception exception, IOrganization organization)
        {
            var apiServiceException = exception.FindInnerException<ExternApiHttpServiceException>();
            // If no ExternApiHttpServiceException is found, the variable is null, both type checks
            // fail and the method returns null.
            if (apiServiceException is WarrantNotFoundException)
            {
                return new CannotCreateWarrantException(apiServiceException.ServerMessage, organization);
            }

            if (apiServiceException is WarrantNeedNotRecognizedException)
            {
                return new UnableDetectWarrantNeedsException(apiServiceException.ServerMessage, organization);
            }

            return null;
        }
    }
}
