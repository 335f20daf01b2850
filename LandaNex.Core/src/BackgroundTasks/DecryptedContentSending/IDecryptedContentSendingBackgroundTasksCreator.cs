/*
 * Builds the BackgroundTask objects for decrypted-content sending, and each overload returns the
 * tasks it built. Its overloads take the same inputs as
 * IDecryptedContentSendingBackgroundTasksCreationService, except that CreateSafely receives the DC
 * as a DCType and a Guid id rather than the DC itself.
 */
using System;
using System.Collections.Generic;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending
{
    public interface IDecryptedContentSendingBackgroundTasksCreator
    {
        [NotNull]
        BackgroundTask[] CreateSafely([NotNull] IAccount account, Guid organizationId, DCType dcType, Guid dcId, Guid transactionId, [NotNull] ExternPackage externPackage);

        [NotNull]
        BackgroundTask[] Create([NotNull] IAccount account, [NotNull] PackageInfo packageInfo, [NotNull] ExternPackage externPackage);

        [NotNull]
        BackgroundTask[] Create([NotNull] IAccount account, [NotNull] PackageInfo packageInfo, [NotNull] LandaNexTransaction transaction);

        /// <summary>
        /// Unlike the other overloads, this one returns an IEnumerable rather than an array, and it
        /// carries no non-null annotation on its result.
        /// </summary>
        IEnumerable<BackgroundTask> Create([NotNull] IAccount account, [NotNull] IDC dc, [NotNull] LandaNexDocflow docflow);
    }
}
