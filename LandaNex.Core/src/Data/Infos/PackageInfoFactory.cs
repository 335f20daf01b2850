/*
 * Rebuilds a concrete PackageInfo from a BadTransactionInfo record. Identity fields are copied
 * into a PackageInfoParams, and the record's PackageInfoTypeMark selects the subclass to
 * construct. Marks are compared with ==, and no operator is defined on PackageInfoTypeMark, so
 * this is a reference comparison against its static instances. The letter and GPR branches restore
 * extra state from the record. A mark with no branch throws ArgumentOutOfRangeException, using the
 * mark text as the parameter name.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.GnivcReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Infos
{
    [Obsolete("Выпилить, когда все будет переведено на v2", error: false)]
    internal static class PackageInfoFactory
    {
        [NotNull]
        public static PackageInfo CreatePackageInfo([NotNull] BadTransactionInfo badTransactionInfo)
        {
            var dcId = badTransactionInfo.BadDCInfo.DocumentCirculationId;
            var packageId = badTransactionInfo.PackageId;
            var packageDateTime = badTransactionInfo.PackageDateTime;
            var transactionName = badTransactionInfo.TransactionName;
            var orgId = badTransactionInfo.BadDCInfo.OrgId;
            // Size is always 0 for rebuilt packages, whatever the original package's size was.
            var packageInfoParams = new PackageInfoParams(packageId, packageDateTime, dcId, orgId, transactionName, 0);

            var packageInfoTypeMark = badTransactionInfo.BadDCInfo.PackageInfoTypeMark;

            if(packageInfoTypeMark == PackageInfoTypeMark.MNSPackageInfoMark)
                return new Fns705PackageInfo(packageInfoParams);
            if(packageInfoTypeMark == PackageInfoTypeMark.PFRPackageInfoMark)
                return new PFRPackageInfo(packageInfoParams);
            if(packageInfoTypeMark == PackageInfoTypeMark.PfrLetterPackageInfoMark)
                return new PfrLetterPackageInfo(packageInfoParams);
            if(packageInfoTypeMark == PackageInfoTypeMark.FnsGprPackageInfoMark)
            {
                DCTypes.GnivcReport.TransactionTypes.GetTransactionType(transactionName); //страховка чтобы не создавали пару для чужих транзакций
                // HasPairTransaction is copied from the record after construction, because the
                // public constructor always sets it to false.
                return new FnsGprPackageInfo(packageInfoParams) {HasPairTransaction = badTransactionInfo.HasPairTransaction};
            }
            if(packageInfoTypeMark == PackageInfoTypeMark.LetterPackageInfoMark)
            {
                // Throws InvalidCastException if a record carrying the letter mark is not a
                // BadLetterTransactionInfo. LetterPackageInfo.CreateBadTransaction produces that
                // type.
                var badLetterTransactionInfo = (BadLetterTransactionInfo)badTransactionInfo;
                var letterDCSubType = badLetterTransactionInfo.LetterDCSubType;
                var counterPartyId = badLetterTransactionInfo.CounterPartyId;
                // This goes through the public constructor, so the transaction name is lowercased
                // again on the rebuilt instance.
                return new LetterPackageInfo(packageInfoParams, letterDCSubType, counterPartyId);
            }
            if(packageInfoTypeMark == PackageInfoTypeMark.Fns534PackageInfoMark)
                return new Fns534PackageInfo(packageInfoParams);
            if(packageInfoTypeMark == PackageInfoTypeMark.ExternFns534PackageInfoMark)
                return new ExternFns534PackageInfo(packageInfoParams);
            if(packageInfoTypeMark == PackageInfoTypeMark.FnsIon534PackageInfoMark)
                return new FnsIon534PackageInfo(packageInfoParams);
            if(packageInfoTypeMark == PackageInfoTypeMark.StatPackageInfoMark)
                return new StatPackageInfo(packageInfoParams);
            if(packageInfoTypeMark == PackageInfoTypeMark.FssPackageInfoMark)
                return new FssPackageInfo(packageInfoParams);
            if(packageInfoTypeMark == PackageInfoTypeMark.Fns534SubmissionPackageInfoMark)
                return new Fns534SubmissionPackageInfo(packageInfoParams);
            if(packageInfoTypeMark == PackageInfoTypeMark.SfrReportPackageInfoMark)
                return new SfrReportPackageInfo(packageInfoParams);
            // Reached by any mark without a branch above. Adding a mark to PackageInfoTypeMark.All
            // also needs a branch here.
            throw new ArgumentOutOfRangeException(packageInfoTypeMark.Mark);
        }
    }
}
