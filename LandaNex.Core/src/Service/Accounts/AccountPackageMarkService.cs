/*
 * Reads and writes an account's "latest package" timestamp for a chosen document circulation type.
 * Each supported DCType maps to one dedicated account property, and any other type throws
 * ArgumentException. Every value passes through the fixer's GetCorrectForDB on the way out and on
 * the way in. IsPackageMarkEmpty reads the corrected value and asks the comparer whether it is at
 * or below the database minimum, which it treats as no mark having been set.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.DateTimeTools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    // ReSharper disable ConditionIsAlwaysTrueOrFalse
    public class AccountPackageMarkService : IAccountPackageMarkService
    {
        /// <summary>
        /// Decides whether a corrected timestamp counts as the database minimum, which is the
        /// "empty" test.
        /// </summary>
        private readonly IDateTimeComparer dateTimeComparer;
        /// <summary>
        /// Normalizes timestamps into the form the database accepts; used on both read and write.
        /// </summary>
        private readonly IDateTimeFixer dateTimeFixer;

        public AccountPackageMarkService([NotNull] IDateTimeComparer dateTimeComparer, [NotNull] IDateTimeFixer dateTimeFixer)
        {
            if(dateTimeComparer == null)
                throw new ArgumentNullException("dateTimeComparer");
            if(dateTimeFixer == null)
                throw new ArgumentNullException("dateTimeFixer");
            this.dateTimeComparer = dateTimeComparer;
            this.dateTimeFixer = dateTimeFixer;
        }

        /// <summary>
        /// Account null-checking happens inside GetLastPackageDateTime, so a null account throws
        /// ArgumentNullException here too.
        /// </summary>
        public bool IsPackageMarkEmpty(IAccount account, DCType dcType)
        {
            return dateTimeComparer.IsLessThanOrEqualsToMinimumDB(GetLastPackageDateTime(account, dcType));
        }

        public DateTime GetLastPackageDateTime(IAccount account, DCType dcType)
        {
            if(account == null)
                throw new ArgumentNullException("account");
            
            // Correction is applied on read as well as on write, so callers always receive the
            // normalized form regardless of what the property currently holds.
            return Correct(GetLastPackageDateTimeWithoutCorrection(account, dcType));
        }

        public void SetLastPackageDateTime(IAccount account, DCType dcType, DateTime value)
        {
            if(account == null)
                throw new ArgumentNullException("account");

            // The value is corrected before it is stored, so the account property holds only
            // DB-normalized timestamps set through this method.
            SetLastPackageDateTimeWithoutCorrection(account, dcType, Correct(value));
        }

        /// <summary>
        /// Ion maps to LatestIon534PackageDateTime and Sfr to LatestSfrReportPackageDateTime; these
        /// names differ from the enum member names.
        /// </summary>
        private DateTime GetLastPackageDateTimeWithoutCorrection(IAccount account, DCType dcType)
        {
            switch(dcType)
            {
            case DCType.Fns:
                return account.LatestFnsPackageDateTime;
            case DCType.Pfr:
                return account.LatestPfrPackageDateTime;
            case DCType.Stat:
                return account.LatestStatPackageDateTime;
            case DCType.Fss:
                return account.LatestFssPackageDateTime;
            case DCType.Letter:
                return account.LatestLetterPackageDateTime;
            case DCType.Ion:
                return account.LatestIon534PackageDateTime;
            case DCType.Fns534Submission:
                return account.LatestFns534SubmissionPackageDateTime;
            case DCType.Sfr:
                return account.LatestSfrReportPackageDateTime;
            // Any DCType not listed, including one added later, ends here with ArgumentException
            // naming dcType.
            default:
                throw new ArgumentException(string.Format("Неподдерживаемый тип ДО: '{0}'", dcType), "dcType");
            }
        }

        /// <summary>
        /// Must stay in step with the getter's mapping: a type supported in one switch but missing
        /// in the other would read and write different properties, or throw on only one side.
        /// </summary>
        private void SetLastPackageDateTimeWithoutCorrection(IAccount account, DCType dcType, DateTime value)
        {
            switch(dcType)
            {
            case DCType.Fns:
                account.LatestFnsPackageDateTime = value;
                break;
            case DCType.Pfr:
                account.LatestPfrPackageDateTime = value;
                break;
            case DCType.Sfr:
                account.LatestSfrReportPackageDateTime = value;
                break;
            case DCType.Stat:
                account.LatestStatPackageDateTime = value;
                break;
            case DCType.Fss:
                account.LatestFssPackageDateTime = value;
                break;
            case DCType.Letter:
                account.LatestLetterPackageDateTime = value;
                break;
            case DCType.Ion:
                account.LatestIon534PackageDateTime = value;
                break;
            case DCType.Fns534Submission:
                account.LatestFns534SubmissionPackageDateTime = value;
                break;
            default:
                throw new ArgumentException(string.Format("Неподдерживаемый тип ДО: '{0}'", dcType), "dcType");
            }
        }

        /// <summary>
        /// The single point where both reads and writes are normalized.
        /// </summary>
        private DateTime Correct(DateTime value)
        {
            return dateTimeFixer.GetCorrectForDB(value);
        }
    }
    // ReSharper restore ConditionIsAlwaysTrueOrFalse
}
