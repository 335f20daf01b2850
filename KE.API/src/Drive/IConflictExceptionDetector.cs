/*
 * Contract for telling whether an exception represents an HTTP conflict response.
 */
using System;

namespace KE.API.Drive
{
    public interface IConflictExceptionDetector
    {
        bool IsConflict(Exception exception);
    }
}
