/*
 * Account contract that joins IServerAccount and IAccountPackageMarks with identity, organizations
 * and configuration. Each package kind has its own settable last-package DateTime property, beside
 * the type-keyed accessors inherited from IAccountPackageMarks.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.Accounts;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
  public interface IAccount : IServerAccount, IAccountPackageMarks
  {
    #region IDValues

    Guid Id { get; }

    string Title { get; }

    [CanBeNull]
    string GroupName { get; }

    #endregion

    void CopyFrom([NotNull] IAccount account);

    ICertificate GetCertificate();

    /// <summary>
    /// May return null when no head organization is found; GetHeadOrganization below is annotated
    /// never null instead.
    /// </summary>
    [CanBeNull]
    IOrganization FindHeadOrganization();

    [NotNull]
    IOrganization GetHeadOrganization();

    void CheckIsUpdated();

    void RebindOrgs();

    string ToUIString();

    #region PackageMarks

    /// <summary>
    /// One read-write timestamp per package kind. These sit alongside the Type-keyed
    /// GetLastPackageTime and SetLastPackageTime of IAccountPackageMarks.
    /// </summary>
    DateTime LatestPackageDateTime { get; set; }

    DateTime LatestPfrPackageDateTime { get; set; }

    DateTime LatestLetterPackageDateTime { get; set; }

    [Obsolete("sidorov. Это свойство больше не используется. Вместо него давно уже есть LatestIon534PackageDateTime. Чтобы избавиться от него, необходимо удалить колонку из БД")]
    DateTime LatestIonPackageDateTime { get; set; }

    DateTime LatestFnsGprPackageDateTime { get; set; }

    DateTime LatestFnsPackageDateTime { get; set; }

    DateTime LatestIon534PackageDateTime { get; set; }

    DateTime LatestStatPackageDateTime { get; set; }

    DateTime LatestFssPackageDateTime { get; set; }

    DateTime LatestFns534SubmissionPackageDateTime { get; set; }

    DateTime LatestSfrReportPackageDateTime { get; set; }

    #endregion

    #region Config

    bool Disabled { get; set; }

    /// <summary>
    /// Accessors for the account's Fns and Pfr organizations, annotated never null.
    /// </summary>
    [NotNull]
    IOrganizationsAccessor<IOrganization> FnsOrganizations { get; }

    [NotNull]
    IOrganizationsAccessor<IPFROrganization> PfrOrganizations { get; }

    #endregion

    bool HasMriCode { get; }

    [CanBeNull]
    string MriCode { get; set; }

    [Obsolete]
    string Login { get; }

    Guid HeadOrgId { get; set; }

    IAccountKey GetAccountKey();
  }
}
