/*
 * A read-only snapshot of one WarrantDBCacheItem for integration clients, obtained only through
 * Create.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl
{
    internal class WarrantLocalInfo : IWarrantLocalInfo
    {
        private WarrantLocalInfo([NotNull] WarrantDBCacheItem item)
        {
            // Values are copied at construction, so later assignments to the cache item's
            // properties do not show up here.
            AccountId = item.Account.Id.ToNumericString();
            Inn = item.Inn;
            Kpp = item.Kpp;
            NeedWarrantFlag = item.NeedWarrantFlag;
            // The array is cloned, so writing into the returned WarrantContent cannot change the
            // cache item's bytes, and later writes to the item's array do not appear here; null
            // stays null.
            WarrantContent = item.WarrantContent == null ? null : (byte[])item.WarrantContent.Clone();
        }

        [NotNull]
        public string AccountId { get; private set; }

        [NotNull]
        public string Inn { get; private set; }

        [NotNull]
        public string Kpp { get; private set; }

        public bool NeedWarrantFlag { get; private set; }

        [CanBeNull]
        public byte[] WarrantContent { get; private set; }

        public static IWarrantLocalInfo Create([CanBeNull] WarrantDBCacheItem item)
        {
            // DescriptorsFactory.CreateSafely receives the private constructor as its builder,
            // which is the only way to get an instance.
            return DescriptorsFactory.CreateSafely(item, i => new WarrantLocalInfo(i));
        }
    }
}
