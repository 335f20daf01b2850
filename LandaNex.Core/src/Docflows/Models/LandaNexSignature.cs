/*
 * One signature with its Type string and its content as bytes or a URI.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models
{
    public class LandaNexSignature
    {
        public Guid Id { get; set; }
        public string Type { get; set; }
        public byte[] ContentData { get; set; }
        public Uri ContentUri { get; set; }
    }
}
