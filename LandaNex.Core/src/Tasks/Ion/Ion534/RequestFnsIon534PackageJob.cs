/*
 * An obsolete job that requests an incoming ION 534 package and declares which task types run for
 * it. IsInitialTransaction recognizes the request transaction under either a short name or a URN
 * name. IsMainTask marks the extern API package request task as the main one. The task list puts
 * organization lookup, package request and decrypted-content background-task creation ahead of the
 * base task types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.DecryptedContentSending;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion.Ion534
{
    [Obsolete("Старая джоба получения через новости. Новая на списках живет тут: RequestFns534IonLandaNexDocflowJob")]
    public class RequestFnsIon534PackageJob : RequestPackageJobBase
    {
        public RequestFnsIon534PackageJob(PackageInfo packageInfo, [CanBeNull] PackageMark packageMark, IAccount account) : base(packageInfo, packageMark, account)
        {
        }

        public override bool IsInitialTransaction()
        {
            // Both spellings are accepted, so either form of the transaction name counts as the
            // initial request.
            return PackageInfo.TransactionName == "request"
                   || PackageInfo.TransactionName == "urn:transaction:ion534-request";
        }

        public override bool IsMainTask(ITask task)
        {
            return task is RequestExternApiPackageTask<IFnsIonDC>;
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // These three types come before the base types, so the organization task is listed
            // first and the package request follows it.
            return new[] {typeof(RequestOrganizationTask), typeof(RequestExternApiPackageTask<IFnsIonDC>), typeof(AddSendDecryptedContentBackgroundTask)}.Concat(base.GetTaskTypesInternal());
        }

        protected override IEnumerable<Type> GetUpdateAccountTasksTypes()
        {
            // The only account-update step here is reassigning the organization through the ION
            // manager.
            yield return typeof(ReassignOrganizationTask<IFnsIonManager>);
        }
    }
}
