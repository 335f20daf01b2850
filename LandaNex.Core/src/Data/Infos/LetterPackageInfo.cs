/*
 * Describes letter docflow packages. On top of the base package data it carries a letter subtype
 * and a counterparty id, and it lowercases the transaction name so that it matches the lowercase
 * ordered list. Unlike the other package infos here, it overrides CompareTo to rank packages by
 * position in that two-entry list, and it folds both extra fields into equality and hashing.
 * Request jobs are an OldRequestPackageJobStub. Failed transactions become
 * BadLetterTransactionInfo, which PackageInfoFactory later casts back to rebuild this type.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Letter;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Infos
{
    public class LetterPackageInfo : PackageInfo, IEquatable<LetterPackageInfo>
    {
        /// <summary>
        /// From a news-log event, the subtype is taken from the event's DCType string and the
        /// counterparty from ControlOrgCode.
        /// </summary>
        public LetterPackageInfo(ResponseNewsLogDCEvent dcEvent)
            : this(PackageInfoParams.Create(dcEvent), dcEvent.DCType, dcEvent.ControlOrgCode)
        {
        }

        public LetterPackageInfo(PackageInfoParams packageInfoParams, string letterDCSubType, string counterPartyId)
            : this(packageInfoParams, letterDCSubType, counterPartyId, transactionOrderedList)
        {
        }

        private LetterPackageInfo(PackageInfoParams packageInfoParams, string letterDCSubType, string counterPartyId, List<string> transactionList)
            : base(packageInfoParams, transactionList)
        {
            LetterDCSubType = letterDCSubType;
            CounterPartyId = counterPartyId;

            // ToLower uses the current culture and throws on a null name. For example, "Letter"
            // becomes "letter", which sits at index 0 of the list. Applying it again, as the
            // factory does, changes nothing.
            TransactionName = TransactionName.ToLower();
        }

        public bool Equals(LetterPackageInfo other)
        {
            if(other == null)
                return false;
            if(ReferenceEquals(this, other))
                return true;
            // The static object.Equals call handles null subtype or counterparty values, so two
            // packages with both fields null still compare equal.
            return base.Equals(other)
                   && Equals(other.LetterDCSubType, LetterDCSubType)
                   && Equals(other.CounterPartyId, CounterPartyId);
        }

        public override bool Equals(object obj)
        {
            if(obj == null)
                return false;
            if(ReferenceEquals(this, obj))
                return true;
            return Equals(obj as LetterPackageInfo);
        }

        public override int GetHashCode()
        {
            // Combines the three hashes with the usual multiply-by-397-and-xor pattern, and a null
            // field contributes 0. It uses the same fields as Equals, so equal instances hash
            // alike.
            return ((base.GetHashCode() * 397) ^ (LetterDCSubType != null ? LetterDCSubType.GetHashCode() : 0)) * 397 ^ (CounterPartyId != null ? CounterPartyId.GetHashCode() : 0);
        }

        /// <summary>
        /// Any other runtime type throws ArgumentException. A name missing from the list is ranked
        /// at Count, which is 2, so it sorts after both known names. Example: "letter" against
        /// "confirmation" gives 0 - 1 = -1, so letter comes first. Two unknown names give 2 - 2 = 0
        /// and compare as equal.
        /// </summary>
        public override int CompareTo(PackageInfo other)
        {
            if(other == null || GetType() != other.GetType())
                throw new ArgumentException();
            var thisOrder = transactionOrderedList.IndexOf(TransactionName);
            if (thisOrder < 0)
                thisOrder = transactionOrderedList.Count;
            var otherOrder = transactionOrderedList.IndexOf(other.TransactionName);
            if (otherOrder < 0)
                otherOrder = transactionOrderedList.Count;
            return thisOrder - otherOrder;
        }

        public string LetterDCSubType { get; private set; }

        public string CounterPartyId { get; private set; }

        public override DCType DCType { get { return DCType.Letter; } }

        internal override string GetDocumentUserText()
        {
            // For the NewsLetter subtype the label depends only on the subtype, whatever the
            // transaction name is.
            if (LetterDCSubType == "NewsLetter")
                return LetterConstants.DCSubTypeUserRepresentations.ConvertToUserRepresentation("NewsLetter");

            return LetterConstants.TransactionTypes.GetUserText(TransactionName);
        }

        internal override Job CreateRequestJob(IAccount account, PackageMark packageMark)
        {
            return new OldRequestPackageJobStub(this, account);
        }

        /// <summary>
        /// PackageInfoFactory's letter branch downcasts to this record type to recover
        /// LetterDCSubType and CounterPartyId.
        /// </summary>
        internal override BadTransactionInfo CreateBadTransaction(BadDCInfo badDC, Exception exception)
        {
            return new BadLetterTransactionInfo(badDC, this, exception);
        }

        /// <summary>
        /// The names are lowercase to match the lowercased TransactionName that CompareTo looks up.
        /// </summary>
        private static readonly List<string> transactionOrderedList =
            new List<string>
            {
                "letter",
                "confirmation"
            };
    }
}
