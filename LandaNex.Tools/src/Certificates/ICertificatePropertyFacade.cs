/*
 * Works on ICertificate and is the replacement named by the obsolete helper. It provides one
 * yes/no owner check plus getters for INN, INN/KPP, FIO and organization name, each of which may
 * return null.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificates
{
    public interface ICertificatePropertyFacade
    {
        bool IsLegalEntityOrIndividualBusinessman([NotNull] ICertificate certificate);
        
        [CanBeNull]
        string GetInnOrDefault([NotNull] ICertificate certificate);

        [CanBeNull]
        InnKpp GetInnKppOrDefault([NotNull] ICertificate certificate);

        [CanBeNull]
        string GetFIOOrDefault([NotNull] ICertificate certificate);

        [CanBeNull]
        string GetOrgNameOrDefault([NotNull] ICertificate certificate);
    }
}
