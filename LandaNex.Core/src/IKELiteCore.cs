/*
 * Top-level core service surface that is disposable and hands out per-type DC cores and named
 * sub-cores. It runs generic field queries and counts over persistent object types and exposes the
 * job queue, job worker and executor, licence info and DC storage. It also provides operations to
 * assign client info and to update certificates and active accounts.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Licencing;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.CertificateUpdaters;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    [InstanceIsThreadSafe]
    public interface IKELiteCore: IDisposable
    {
        /// <summary>
        /// There are two ways to reach a DC core: a static type argument constrained to IDCCore, or
        /// a DCType value chosen at run time.
        /// </summary>
        TCore GetDCCore<TCore>() where TCore : IDCCore;
        IDCCore GetDCCore(DCType dcType);

        /// <summary>
        /// Select and SelectCount take the same field list, persistent type, where expression and
        /// distinct flag, so a count can mirror a Select query exactly.
        /// </summary>
        List<T> Select<T>
        (
            Field[] selectFields,
            Type persistentObjectType,
            DbExpression whereExpression,
            bool distinct);

        long SelectCount
        (
            Field[] selectFields,
            Type persistentObjectType,
            DbExpression whereExpression,
            bool distinct);

        /// <summary>
        /// Returns Guids for one DCType that match a DbExpression, with a maxResults argument
        /// supplied by the caller.
        /// </summary>
        IList<Guid> Find(DCType dcType, int maxResults, DbExpression expression);

        OldFnsCore OldFnsCore { get; }
        IAccountCore AccountCore { get; }
        IBadDCCore BadDCCore { get; }
        IDCCommonCore DCCommonCore { get; }
        [NotNull] Version ClientVersion { get; }

        [NotNull] IJobQueueManager JobQueueManager { get; }
        [NotNull] IJobBackgroundWorker JobBackgroundWorker { get; }

        [NotNull] ILicenceInfo LicenceInfo { get; }
        IDCsStorage DCsStorage { get; }

        IJobExecutor JobExecutor { get; }

        /// <summary>
        /// Both the client id and the version are passed as strings and must not be null.
        /// </summary>
        void AssignClientInfo([NotNull] string clientId, [NotNull] string clientVersion);
        /// <summary>
        /// The two update methods return lists that describe the updated certificates and accounts
        /// respectively.
        /// </summary>
        IList<IUpdatedCertificateInfo> UpdateCertificates();
        IList<AccountUpdateInfo> UpdateActiveAccounts();
    }
}
