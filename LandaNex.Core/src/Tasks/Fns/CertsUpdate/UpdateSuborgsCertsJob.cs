/*
 * Describes a one-session job that carries an array of organization-id/certificate pairs for a
 * single account. It lists UpdateSuborgsCertsTask as its only task type and as its main task.
 * EqualsJob compares only the base job data and the account and ignores OrgsToUpdate, so two jobs
 * for the same account with different certificate sets count as equal.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.CertsUpdate
{
    public class UpdateSuborgsCertsJob : Job
    {
        [NotNull]
        private readonly IAccount account;

        /// <summary>
        /// The account is checked for null only after it has already been passed to the base
        /// constructor. orgsToUpdate is stored as given, with no null or empty check.
        /// </summary>
        public UpdateSuborgsCertsJob([NotNull] IAccount account, KeyValuePair<Guid, Certificate>[] orgsToUpdate)
            : base(JobType.jtOneSession, account)
        {
            if (account == null)
            {
                throw new ArgumentNullException("account");
            }
            this.account = account;
            OrgsToUpdate = orgsToUpdate;
        }

        public override string Text()
        {
            return "Обновление сертификатов для ФНС и Росстат (" + account.ToUIString() + ")";
        }

        public override bool IsMainTask(ITask task)
        {
            return task is UpdateSuborgsCertsTask;
        }

        public override bool EqualsJob(IJob job)
        {
            return job != null && base.EqualsJob(job) && Equals(account, job.Account);
        }

        public KeyValuePair<Guid, Certificate>[] OrgsToUpdate { get; }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            yield return typeof(UpdateSuborgsCertsTask);
        }
    }
}
