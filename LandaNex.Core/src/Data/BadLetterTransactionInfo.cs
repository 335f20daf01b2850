/*
 * Records a failed letter transaction, copying the letter subtype and counterparty id out of the
 * package info at construction so they are kept on the record itself. The parameterless
 * constructor is marked for NHibernate only.
 */
using System;

using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    [Serializable]
    public sealed class BadLetterTransactionInfo : BadTransactionInfo
    {
        internal BadLetterTransactionInfo([NotNull] BadDCInfo badDCInfo, [NotNull] LetterPackageInfo packageInfo, [CanBeNull] Exception exception)
            : base(badDCInfo, packageInfo, exception)
        {
            // A null packageInfo is rejected with ArgumentNullException before its properties are
            // read.
            if(packageInfo == null)
                throw new ArgumentNullException(nameof(packageInfo));
            LetterDCSubType = packageInfo.LetterDCSubType;
            CounterPartyId = packageInfo.CounterPartyId;
        }

        [NotNull]
        public string LetterDCSubType { get; private set; }

        public string CounterPartyId { get; private set; }

        [OnlyForNHibernate]
        private BadLetterTransactionInfo()
        {
        }
    }
}
