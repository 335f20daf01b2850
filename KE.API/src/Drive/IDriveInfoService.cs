/*
 * Contract for obtaining drive upload links and content names. The string-id overload is marked
 * obsolete in favour of the Guid one.
 */
using System;

namespace KE.API.Drive
{
    public interface IDriveInfoService
    {
        string GetDriveInitialUploadLink(int? contentLifetimeInDays = null);
        string GetContentNameFor(Guid driveDocumentId);

        [Obsolete("Use GetContentNameFor with GUID")]
        string GetContentNameFor(string documentId);
    }
}
