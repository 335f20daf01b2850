/*
 * Converts a transport OrganizationStatInfo by decoding only its id with the injected URN decoder.
 * Okpo and Togs are copied unchanged into a new object.
 */
using System;

using KE.API.Tools;

namespace KE.API.AbonentsService.OrganizationStatInfo
{
    public class OrganizationStatInfoAdapter : IOrganizationStatInfoAdapter
    {
        public OrganizationStatInfoAdapter(IKELiteUrnDecoder urnDecoder)
        {
            if (urnDecoder == null)
                throw new ArgumentNullException("urnDecoder");

            this.urnDecoder = urnDecoder;
        }

        public OrganizationStatInfo FromTransport(OrganizationStatInfo source)
        {
            // A null source throws; a null Id inside it is still passed to Decode, and null codes
            // are copied as null.
            if (source == null)
                throw new ArgumentNullException("source");
            return new OrganizationStatInfo
            {
                Id = urnDecoder.Decode(source.Id),
                Okpo = source.Okpo,
                Togs = source.Togs
            };
        }

        private readonly IKELiteUrnDecoder urnDecoder;
    }
}
