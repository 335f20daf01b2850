/*
 * Persisted record of a printed form request that ties a task, a status, an account, a DC and a
 * parent document id together, stamped with the UTC creation time. Values are fixed at
 * construction, and the static Field descriptors name Id, Status, TaskId, ParentDocumentId and the
 * nested Account.Id path.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class PrintedFormOrder
    {
        /// <summary>
        /// Takes the creation time from DateTime.UtcNow and passes it to the private constructor,
        /// which does the checks.
        /// </summary>
        public PrintedFormOrder(Guid taskId, PrintStatus status, [NotNull] IAccount account, [NotNull] IDC dc, Guid parentDocumentId)
            : this(taskId, status, account, dc, parentDocumentId, DateTime.UtcNow)
        {
        }

        [OnlyForNHibernate]
        protected PrintedFormOrder()
        {
        }

        private PrintedFormOrder(Guid taskId, PrintStatus status, [NotNull] IAccount account, [NotNull] IDC dc, Guid parentDocumentId, DateTime creationTime)
        {
            // Account and dc are required; taskId and parentDocumentId are accepted as given,
            // including Guid.Empty.
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));

            // Each order gets a new id, independent of taskId.
            Id = Guid.NewGuid();
            TaskId = taskId;
            Status = status;
            Account = account;
            DC = dc;
            ParentDocumentId = parentDocumentId;
            CreationTime = creationTime;
        }

        public Guid Id { get; private set; }
        public PrintStatus Status { get; private set; }
        public Guid TaskId { get; private set; }
        public IAccount Account { get; private set; }
        public IDC DC { get; private set; }
        public Guid ParentDocumentId { get; private set; }
        public DateTime CreationTime { get; private set; }

        internal static readonly Field IdField = new Field(typeof(PrintedFormOrder), nameof(Id), typeof(Guid));
        internal static readonly Field StatusField = new Field(typeof(PrintedFormOrder), nameof(Status), typeof(PrintStatus));
        internal static readonly Field TaskIdField = new Field(typeof(PrintedFormOrder), nameof(TaskId));
        internal static readonly Field ParentDocumentIdField = new Field(typeof(PrintedFormOrder), nameof(ParentDocumentId), typeof(Guid));
        /// <summary>
        /// Refers through the Account reference to its Id rather than to a property of this class.
        /// </summary>
        internal static readonly Field AccountIdField = new Field(typeof(PrintedFormOrder), "Account.Id", typeof(Guid));
    }
}
