/*
 * Name and value parameter attached to a bad transaction record. The public constructor gives it a
 * new Guid id and registers it with its owning info, while the parameterless constructor serves
 * NHibernate.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class BadTransactionParam
    {
        public BadTransactionParam(IBadTransactionInfo badTransactionInfo, string param, string value)
        {
            BadTransactionInfo = badTransactionInfo;
            Parameter = param;
            Value = value;
            id = Guid.NewGuid();
            // Registration runs after every field is set, so the owner receives a complete
            // parameter.
            badTransactionInfo.AddParam(this);
        }

        [OnlyForNHibernate]
        private BadTransactionParam()
        {
        }

        public IBadTransactionInfo BadTransactionInfo { get; set; }

        public string Parameter { get; set; }

        public string Value { get; set; }

        [OnlyForNHibernate]
        private readonly Guid id;
    }
}
