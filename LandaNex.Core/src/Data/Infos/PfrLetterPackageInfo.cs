/*
 * Describes PFR letter packages. They carry the base data plus a fixed two-entry transaction
 * order, take labels from PfrLetterConstants, and use an OldRequestPackageJobStub as their request
 * job. Equality defers to the base, and this is the only class here that also overloads == and !=.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PfrLetters;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Infos
{
    public class PfrLetterPackageInfo : PackageInfo, System.IEquatable<PfrLetterPackageInfo>
    {
        public PfrLetterPackageInfo(PackageInfoParams packageInfoParams)
            : base(packageInfoParams, transactionOrderedList)
        {
        }

        public bool Equals(PfrLetterPackageInfo obj)
        {
            // ReferenceEquals is used instead of == so that the null checks do not go through the
            // overloaded operators below.
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            return base.Equals(obj);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            return Equals(obj as PfrLetterPackageInfo);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The two-argument call binds to the static object.Equals. That returns true for two nulls
        /// and false for one null, and otherwise calls the virtual Equals(object) override.
        /// </summary>
        public static bool operator ==(PfrLetterPackageInfo left, PfrLetterPackageInfo right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(PfrLetterPackageInfo left, PfrLetterPackageInfo right)
        {
            return !Equals(left, right);
        }

        public override DCType DCType { get { return DCType.Letter; } }

        internal override string GetDocumentUserText()
        {
            return PfrLetterConstants.TransactionTypes.GetUserText(TransactionName);
        }

        internal override Job CreateRequestJob(IAccount account, [CanBeNull] PackageMark packageMark)
        {
            return new OldRequestPackageJobStub(this, account);
        }

        /// <summary>
        /// Given to the base constructor as this kind's ordered transaction list. The names must
        /// match the transaction name exactly, since no lowercasing is applied here.
        /// </summary>
        private static readonly List<string> transactionOrderedList =
            new List<string>
                {
                    "letter",
                    "letterAcknowledgement"
                };
    }
}
