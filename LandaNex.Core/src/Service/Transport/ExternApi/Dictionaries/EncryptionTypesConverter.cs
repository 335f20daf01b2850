using System.Collections.Generic;
using KE.API.TransportObjects;
using TelnoVik.GARLENOR.Channel.Format4;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries
{
    /// <summary>
    /// Maps extern encryption values to the local encryption enum. Only GOST cipher and no encryption are
    /// supported.
    /// </summary>
    public class EncryptionTypesConverter : ExternParamsConverter<ExternEncryptionEnum, EncryptionType>
    {
        public EncryptionTypesConverter() : base(dictionary)
        {
        }

        private static readonly IDictionary<ExternEncryptionEnum, EncryptionType> dictionary =
            new Dictionary<ExternEncryptionEnum, EncryptionType>
                {
                    {ExternEncryptionEnum.GostCipher, EncryptionType.CryptoApi},
                    {ExternEncryptionEnum.None, EncryptionType.None}
                };
    }
}
