/*
 * Pairs a signature type with an external signer role and rejects a null signature type at
 * construction; both properties stay settable afterwards.
 */
using System;

using JetBrains.Annotations;

using KE.API.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class ExternSignatureInfo
    {
        public ExternSignatureInfo([NotNull] SignatureTypeObsolete signType, ExternSignerEnum signer)
        {
            if (signType == null)
                throw new ArgumentNullException("signType");
            SignType = signType;
            Signer = signer;
        }

        public SignatureTypeObsolete SignType { get; set; }
        public ExternSignerEnum Signer { get; set; }
    }
}
