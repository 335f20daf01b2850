/*
 * Persisted name-value parameter attached to a job through JobId, with its own id generated at
 * construction. GetTransactionParams builds the one-entry dictionary under the transactionId key,
 * and JobIdField describes the JobId property as a Field of type Guid.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class JobParam
    {
        public const string ParamTransactionId = "transactionId";

        [OnlyForNHibernate]
        private readonly Guid id;

        public JobParam(Guid jobId, string param, string value)
        {
            id = Guid.NewGuid();
            JobId = jobId;
            Parameter = param;
            Value = value;
        }

        [OnlyForNHibernate]
        private JobParam()
        {
        }

        /// <summary>
        /// Example: any transaction id yields a single entry keyed by ParamTransactionId whose
        /// value is Guid.ToString in the default hyphenated format.
        /// </summary>
        public static Dictionary<string, string> GetTransactionParams(Guid transactionId)
        {
            return new Dictionary<string, string>
            {
                {ParamTransactionId, transactionId.ToString()},
            };
        }

        public static readonly Field JobIdField = new Field(typeof(JobParam), "JobId", typeof(Guid));

        public Guid JobId { get; set; }
        public string Parameter { get; set; }
        public string Value { get; set; }
    }
}
