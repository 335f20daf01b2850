/*
 * Adds a size bound to Cache: after each access update, it removes the key at the end of
 * _IndexList until at most MaxSize entries remain.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Caching
{
    public class SizeLimitedCache<TKey, TValue> : Cache<TKey, TValue>
    {
        public SizeLimitedCache(int maxSize)
        {
            _MaxSize = maxSize;
        }

        public virtual void Expire()
        {
            base.Expire(MaxSize);
        }

        public int MaxSize
        {
            get { return _MaxSize; }
            set { _MaxSize = value; }
        }

        private int _MaxSize;

        protected override void UpdateElementAccess(TKey key, CacheValue<TKey, TValue> cacheValue)
        {
            base.UpdateElementAccess(key, cacheValue);
            // With MaxSize 2, accessing a third key makes Count 3, so one key is removed; lowering
            // MaxSize takes effect on the next access.
            while (_IndexList.Count > _MaxSize)
            {
                InvalidateUnlocked(_IndexList.Last.Value.Key);
            }
        }
    }
}
