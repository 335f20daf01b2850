/*
 * Maps OrganizationInfo between the form exchanged with the service and the form used in the
 * program, using an injected URN decoder. ToTransport builds a reduced object: only the id,
 * abonent, user, registration source and the details' full name, INN and KPP pass through Encode.
 * FromTransport decodes the same fields and also carries over the remaining details. It hands
 * nested requisites and certificate lists to private overloads, which return null for null input
 * and copy everything else into new objects. As a result, the output shares no lists or arrays
 * with the source.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using KE.API.Tools;

namespace KE.API.AbonentsService
{
    public class OrganizationInfoAdapter : IOrganizationInfoAdapter
    {
        /// <summary>
        /// The decoder is required; a null one fails here rather than on the first mapping.
        /// </summary>
        public OrganizationInfoAdapter([NotNull] IKELiteUrnDecoder urnDecoder)
        {
            if (urnDecoder == null)
                throw new ArgumentNullException("urnDecoder");
            this.urnDecoder = urnDecoder;
        }

        public Organizatons.OrganizationInfo ToTransport(Organizatons.OrganizationInfo source)
        {
            // Both the source and its Details are required; a missing Details throws
            // ArgumentNullException before anything is encoded.
            if (source == null)
                throw new ArgumentNullException("source");
            var details = source.Details;
            if (details == null)
                throw new ArgumentNullException("details");
            // Ids go to Encode with the urn:uuid: prefix, INN with urn:inn: and KPP with urn:kpp:.
            // The registration source and full name are encoded with a null prefix. A null
            // abonent, user or registration source stays null and is not encoded.
            return new Organizatons.OrganizationInfo
            {
                Id = urnDecoder.Encode(source.Id, "urn:uuid:"),
                Abonent = source.Abonent == null ? null : new IdInfo(urnDecoder.Encode(source.Abonent.Id, "urn:uuid:")),
                User = source.User == null ? null : new IdInfo(urnDecoder.Encode(source.User.Id, "urn:uuid:")),
                RegistrationSource = source.RegistrationSource == null ? null : urnDecoder.Encode(source.RegistrationSource, null),
                Details = new Organizatons.OrganizationDetailsInfo
                    {
                        FullName = urnDecoder.Encode(details.FullName, null),
                        Inn = urnDecoder.Encode(details.Inn, "urn:inn:"),
                        Kpp = urnDecoder.Encode(details.Kpp, "urn:kpp:")
                    }
            };
        }

        public Organizatons.OrganizationInfo FromTransport(Organizatons.OrganizationInfo source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            var details = source.Details;
            if (details == null)
                throw new ArgumentNullException("details");
            // DisplayName, InnKppInnFl and IsMainOrg are copied as they are. Only Kpp gets a
            // fallback: when Decode returns null for the KPP, the result holds "" rather than
            // null.
            return new Organizatons.OrganizationInfo
                {
                    Id = urnDecoder.Decode(source.Id),
                    Abonent = source.Abonent == null ? null : new IdInfo(urnDecoder.Decode(source.Abonent.Id)),
                    User = source.User == null ? null : new IdInfo(urnDecoder.Decode(source.User.Id)),
                    RegistrationSource = source.RegistrationSource == null ? null : urnDecoder.Decode(source.RegistrationSource),
                    Details = new Organizatons.OrganizationDetailsInfo
                        {
                            Inn = urnDecoder.Decode(details.Inn),
                            Kpp = urnDecoder.Decode(details.Kpp) ?? string.Empty,
                            InnKppInnFl = details.InnKppInnFl,
                            FullName = urnDecoder.Decode(details.FullName),
                            DisplayName = details.DisplayName,
                            OrganizationStatRequisites = FromTransport(details.OrganizationStatRequisites),
                            OrganizationPfrRequisites = FromTransport(details.OrganizationPfrRequisites),
                            OrganizationCertificates = FromTransport(details.OrganizationCertificates),
                            IsMainOrg = details.IsMainOrg
                        }
                };
        }

        /// <summary>
        /// Copies the statistics requisites field by field; null in gives null out.
        /// </summary>
        private Organizatons.OrganizationStatRequisites FromTransport(Organizatons.OrganizationStatRequisites statRequisites)
        {
            if (statRequisites == null)
                return null;
            return new Organizatons.OrganizationStatRequisites {Okpo = statRequisites.Okpo, Togs = statRequisites.Togs};
        }

        /// <summary>
        /// Rebuilds the PFR requisites and sends the agreement data through its own overload, so
        /// that data is copied too.
        /// </summary>
        private Organizatons.OrganizationPfrRequisites FromTransport(Organizatons.OrganizationPfrRequisites pfrRequisites)
        {
            if (pfrRequisites == null)
                return null;
            return new Organizatons.OrganizationPfrRequisites
            {
                DataFromAgreement = FromTransport(pfrRequisites.DataFromAgreement),
                NeedsRegistration = pfrRequisites.NeedsRegistration,
                WhyNeedsRegistration = pfrRequisites.WhyNeedsRegistration
            };
        }

        /// <summary>
        /// Copies the agreement data. RegNumbers gets a new list, and each certificate gets a new
        /// array through Array.ConvertAll with an identity lambda, so changing the result's bytes
        /// leaves the source untouched.
        /// </summary>
        private Organizatons.DataFromAgreement FromTransport(Organizatons.DataFromAgreement dataFromAgreement)
        {
            if (dataFromAgreement == null)
                return null;
            return new Organizatons.DataFromAgreement
            {
                RegNumber = dataFromAgreement.RegNumber,
                RegNumbers = dataFromAgreement.RegNumbers == null ? null : new System.Collections.Generic.List<string>(dataFromAgreement.RegNumbers),
                AgreementNumber = dataFromAgreement.AgreementNumber,
                AgreementDate = dataFromAgreement.AgreementDate,
                UpfrCode = dataFromAgreement.UpfrCode,
                ChiefCertificate = dataFromAgreement.ChiefCertificate == null ? null : Array.ConvertAll(dataFromAgreement.ChiefCertificate, x => x),
                BookkeeperCertificate = dataFromAgreement.BookkeeperCertificate == null ? null : Array.ConvertAll(dataFromAgreement.BookkeeperCertificate, x => x)
            };
        }

        /// <summary>
        /// Builds a new list of new OrganizationCertificate objects with the same thumbprint and
        /// content strings. An empty source gives an empty list, and a null source gives null.
        /// </summary>
        private System.Collections.Generic.List<Organizatons.OrganizationCertificate> FromTransport(System.Collections.Generic.List<Organizatons.OrganizationCertificate> organizationCertificates)
        {
            if (organizationCertificates == null)
                return null;
            return new System.Collections.Generic.List<Organizatons.OrganizationCertificate>(organizationCertificates.Select(x => new Organizatons.OrganizationCertificate
                {
                    Thumbprint = x.Thumbprint,
                    ContentData = x.ContentData
                }));
        }

        /// <summary>
        /// Shared by both directions; Encode and Decode are the only calls made on it.
        /// </summary>
        private readonly IKELiteUrnDecoder urnDecoder;
    }
}
