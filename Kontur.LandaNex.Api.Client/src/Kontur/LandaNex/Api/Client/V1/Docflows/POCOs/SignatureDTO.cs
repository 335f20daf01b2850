/*
 * A signature of a DocumentDTO, which like the document holds its content inline or by address.
 */
using System;

namespace Kontur.LandaNex.Api.Client.V1.Docflows.POCOs
{
    public class SignatureDTO
    {
        public Guid Id { get; set; }

        public string Type { get; set; }

        public byte[] ContentData { get; set; }

        public Uri ContentUri { get; set; }
    }
}
