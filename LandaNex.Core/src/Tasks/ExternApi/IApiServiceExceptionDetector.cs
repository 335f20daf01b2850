/*
 * Runs a function in the context of an organization and returns the function's T result.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi
{
    public interface IApiServiceExceptionDetector
    {
        T Run<T>(Func<T> func, IOrganization organization);
    }
}
