/*
 * Checks that a document circulation belongs to the expected user. It first finds the
 * circulation's organization by testing its concrete interface type. It then compares that
 * organization's account user id with the expected account's. A missing link or a mismatch becomes
 * an ApplicationException whose message also suggests updating or adding a user.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    using System;

    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

    using JetBrains.Annotations;

    public class DCOrganizationChecker : IDCOrganizationChecker
    {
        public void Check([NotNull] IDC dc, [NotNull] IAccount accountExpected)
        {
            if (dc == null)
                throw new ArgumentNullException("dc");
            if (accountExpected == null)
                throw new ArgumentNullException("accountExpected");

            var organization = RetrieveOrganization(dc);

            var errors = string.Empty;
            // The three checks are tried in order and are mutually exclusive: missing
            // organization, then organization without an account, then a user id mismatch. So at
            // most one message is built.
            if (organization == null)
                errors += string.Format(@"Документообороту c id = ""{0}"" не сопоставлена организация.", dc.Id);
            else if (organization.Account == null)
                errors += string.Format(@"У документооборота c id = ""{0}"" есть организация, но ей не сопоставлен пользователь.", dc.Id);
            else if (organization.Account.UserId != accountExpected.UserId)
                errors += string.Format(@"Документообороту c id = ""{0}"" сопоставлен неверный пользователь. Ожидался: ""{1}"", назначен: ""{2}"".", dc.Id, accountExpected.UserId, organization.Account.UserId);

            if (!String.IsNullOrEmpty(errors))
            {
                const string correctionMethodText = "Возможно, Вам следует обновить или добавить нового пользователя.";
                throw new ApplicationException(errors + " " + correctionMethodText);
            }
        }

        [CanBeNull]
        private static IOrganization RetrieveOrganization([NotNull] IDC dc)
        {
            // The type tests run in this order, so a circulation implementing several of these
            // interfaces takes the first match. A type matching none of them throws instead of
            // returning null.
            if(dc is IFnsDC)
                return ((IFnsDC)dc).Organization;
            if(dc is IPfrDC)
                return ((IPfrDC)dc).PfrOrganization;
            if(dc is IStatReportDC)
                return ((IStatReportDC)dc).Organization;
            if (dc is ILetterDCBase)
                return ((ILetterDCBase)dc).AccountOrganization;
            throw new ApplicationException("Неизвестный тип ДО-та");
        }
    }
}
