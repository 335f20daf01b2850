/*
 * Stores a new Certificate for an account's IPFROrganization in the database; all three arguments
 * are declared non-null.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public interface IPfrCertificatesUpdater
    {
        void UpdateCertificatreInDataBase([NotNull] IAccount account, [NotNull] IPFROrganization pfrOrganization, [NotNull] Certificate newCretificate);
    }
}
