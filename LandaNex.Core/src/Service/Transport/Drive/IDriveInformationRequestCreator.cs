/*
 * Builds a non-null drive information request for content already in the drive, given its Guid and
 * content type, with an optional lifetime in days.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.Drive.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive
{
    public interface IDriveInformationRequestCreator
    {
        [NotNull]
        DriveInformationRequestDTO Create(Guid contentInDriveId, [NotNull] string contentType, [CanBeNull] int? daysToLive = null);
    }
}
