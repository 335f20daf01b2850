/*
 * Persists one row linking an account, an IDC and an external task id, plus the time it was
 * created. AsyncTasksManager filters on the field paths kept in DBFields. The public constructor
 * stamps the current UTC time. The protected constructor exists only for NHibernate to build
 * instances from rows.
 */
using System;

using LandaNex.Common.Tools.Extensions;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.AsyncTasks
{
    public class AsyncTask
    {
        public AsyncTask(
            [NotNull] IAccount account,
            [NotNull] IDC dc,
            Guid taskId)
            : this(account, dc, taskId, DateTime.UtcNow)
        {
        }

        [OnlyForNHibernate]
        protected AsyncTask()
        {
        }

        /// <summary>
        /// Rejects a null account or dc with ArgumentNullException before any property is set.
        /// </summary>
        private AsyncTask(
            [NotNull] IAccount account,
            [NotNull] IDC dc,
            Guid taskId,
            DateTime createTime)
        {
            if (account == null)
            {
                throw new ArgumentNullException(nameof(account));
            }

            if (dc == null)
            {
                throw new ArgumentNullException(nameof(dc));
            }

            // Id is always a fresh Guid, not taskId. The caller's id is kept only as its ToNString
            // text in ExternalId, and TaskLink starts as null.
            Id = Guid.NewGuid();
            Account = account;
            DC = dc;
            ExternalId = taskId.ToNString();
            TaskLink = null;
            CreateTime = createTime;
        }

        public Guid Id { get; set; }
        public IAccount Account { get; set; }
        public IDC DC { get; set; }
        public string ExternalId { get; set; }
        public string TaskLink { get; set; }
        public DateTime CreateTime { get; set; }

        internal static class DBFields
        {
            /// <summary>
            /// Paths run through the mapped associations and are typed as Guid, so queries compare
            /// directly against an Account.Id or DC.Id value.
            /// </summary>
            internal static readonly Field AccountIdField = new Field(typeof(AsyncTask), "Account.Id", typeof(Guid));
            internal static readonly Field DCIdField = new Field(typeof(AsyncTask), "DC.Id", typeof(Guid));
        }
    }
}
