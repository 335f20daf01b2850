/*
 * Exception raised when a representation message is added for an organization whose selected
 * certificate belongs to a natural person. It keeps that organization, and a null organization is
 * rejected with ArgumentNullException.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class OrgWithPersonSignCertificateWarrantSavingException : ApplicationException
    {
        public OrgWithPersonSignCertificateWarrantSavingException([NotNull] IOrganization organization)
            : base("Нельзя добавить сообщение о представительстве, если для организации выбран сертификат физического лица.")
        {
            Organization = organization ?? throw new ArgumentNullException(nameof(organization));
        }

        [NotNull]
        public IOrganization Organization { get; }
    }
}
