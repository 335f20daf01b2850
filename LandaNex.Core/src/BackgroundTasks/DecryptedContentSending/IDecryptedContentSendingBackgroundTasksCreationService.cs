/*
 * Entry points that create decrypted-content sending background tasks for separate scenarios. One
 * sends a DC with a transaction and an ExternPackage. The others request a DC from a PackageInfo
 * plus either an ExternPackage or a transaction, or from a DC with its docflow model.
 */
using System;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending
{
    public interface IDecryptedContentSendingBackgroundTasksCreationService
    {
        /// <summary>
        /// Only the sending variant takes an organization id and a transaction id, both as separate
        /// Guids.
        /// </summary>
        void CreateForDCSendingSafely([NotNull] IAccount account, Guid organizationId, [NotNull] IDC dc, Guid transactionId, [NotNull] ExternPackage externPackage);
        void CreateForDCRequesting([NotNull] IAccount account, [NotNull] PackageInfo packageInfo, [NotNull] ExternPackage externPackage);
        void CreateForDCRequesting([NotNull] IAccount account, [NotNull] PackageInfo packageInfo, [NotNull] LandaNexTransaction transaction);
        void CreateForDCRequesting([NotNull] IAccount account, [NotNull] IDC dc, [NotNull] LandaNexDocflow docflow);
    }
}
