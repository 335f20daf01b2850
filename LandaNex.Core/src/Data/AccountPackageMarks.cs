/*
 * Reads and advances per-package-type timestamps kept on an account, mapping each package info
 * type to one or more account date fields. For 705 and GPR packages, a read falls back from the
 * shared FNS date to a type-specific date while the FNS date is the database minimum. Writes only
 * ever move a date forward. Both directions throw ArgumentOutOfRangeException for a package type
 * they do not know.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    internal class AccountPackageMarks : IAccountPackageMarks
    {
        public AccountPackageMarks(IAccount account)
        {
            this.account = account;
        }

        /// <summary>
        /// A mark is empty when the resolved date satisfies IsMinimunDb, so a type whose field was
        /// never set reports empty instead of throwing.
        /// </summary>
        public bool IsPackageMarkEmpty(Type packageInfoType)
        {
            return GetLastPackageTime(packageInfoType).IsMinimunDb();
        }

        public DateTime GetLastPackageTime(Type packageInfoType)
        {
            // The value stays null only when no branch matches; the checks are separate ifs rather
            // than else-ifs, but no type appears in more than one of them.
            DateTime? value = null;
            if (packageInfoType == typeof(Fns705PackageInfo))
            {
                // Example: if LatestFnsPackageDateTime is the database minimum, the 705 mark is
                // LatestPackageDateTime; otherwise the shared FNS date is used.
                value = account.LatestFnsPackageDateTime.IsMinimunDb() ? account.LatestPackageDateTime : account.LatestFnsPackageDateTime;
            }
            if (packageInfoType == typeof(FnsGprPackageInfo))
            {
                // GPR packages fall back to their own date in the same way as 705 packages.
                value = account.LatestFnsPackageDateTime.IsMinimunDb() ? account.LatestFnsGprPackageDateTime : account.LatestFnsPackageDateTime;
            }
            if (packageInfoType == typeof(Fns534PackageInfo) || packageInfoType == typeof(ExternFns534PackageInfo))
            {
                value = account.LatestFnsPackageDateTime;
            }
            if (packageInfoType == typeof(PFRPackageInfo))
            {
                value = account.LatestPfrPackageDateTime;
            }
            if (packageInfoType == typeof(LetterPackageInfo) || packageInfoType == typeof(PfrLetterPackageInfo))
            {
                value = account.LatestLetterPackageDateTime;
            }
            if (packageInfoType == typeof(FnsIon534PackageInfo))
            {
                value = account.LatestIon534PackageDateTime;
            }
            if (packageInfoType == typeof(StatPackageInfo))
            {
                value = account.LatestStatPackageDateTime;
            }
            if (value == null)
            {
                throw new ArgumentOutOfRangeException("packageInfo", "Неизвестный тип packageInfo");
            }
            return value.Value.GetCorrectForDb();
        }

        /// <summary>
        /// Each branch raises a date only when value is later than the stored one, so an older
        /// package never moves a mark back.
        /// </summary>
        public void SetLastPackageTime(Type packageInfoType, DateTime value)
        {
            // 705 and GPR packages share this branch, so either kind advances both their dates.
            if (packageInfoType == typeof(Fns705PackageInfo) || packageInfoType == typeof(FnsGprPackageInfo))
            {
                if (account.LatestPackageDateTime < value)
                {
                    account.LatestPackageDateTime = value;
                }

                if (account.LatestFnsGprPackageDateTime < value)
                {
                    account.LatestFnsGprPackageDateTime = value;
                }

                // The shared FNS date moves here only once it has left the minimum, so
                // GetLastPackageTime keeps falling back until a 534 package sets that date.
                if (!account.LatestFnsPackageDateTime.IsMinimunDb() && account.LatestFnsPackageDateTime < value)
                {
                    account.LatestFnsPackageDateTime = value;
                }
            }
            else if (packageInfoType == typeof(Fns534PackageInfo) || packageInfoType == typeof(ExternFns534PackageInfo))
            {
                if (account.LatestFnsPackageDateTime < value)
                {
                    account.LatestFnsPackageDateTime = value;
                }
            }
            else if (packageInfoType == typeof(PFRPackageInfo))
            {
                if (account.LatestPfrPackageDateTime < value)
                {
                    account.LatestPfrPackageDateTime = value;
                }
            }
            else if (packageInfoType == typeof(StatPackageInfo))
            {
                if (account.LatestStatPackageDateTime < value)
                {
                    account.LatestStatPackageDateTime = value;
                }
            }
            else if (packageInfoType == typeof(FnsIon534PackageInfo))
            {
                if (account.LatestIon534PackageDateTime < value)
                {
                    account.LatestIon534PackageDateTime = value;
                }
            }
            else if (packageInfoType == typeof(LetterPackageInfo) || packageInfoType == typeof(PfrLetterPackageInfo))
            {
                if (account.LatestLetterPackageDateTime < value)
                {
                    account.LatestLetterPackageDateTime = value;
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("packageInfo", "Неизвестный тип packageInfo");
            }
        }

        private readonly IAccount account;
    }
}
