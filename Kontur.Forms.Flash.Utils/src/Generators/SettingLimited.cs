/*
 * Holds a value that may be set at most limit times; an initial value given to the constructor
 * counts as one setting, and reading is unlimited.
 */
using System;

namespace Kontur.Forms.Flash.Utils.Generators
{
    public class SettingLimited<T>
    {
        private readonly int limit;
        private          T   value;
        private          int count;

        public SettingLimited(int limit)
        {
            count      = 0;
            value      = default;
            this.limit = limit;
        }

        public SettingLimited(T value, int limit)
        {
            count      = 1;
            this.value = value;
            this.limit = limit;
        }

        public T Value
        {
            get => value;
            set
            {
                // Once() allows one set and the second throws, while new SettingLimited<T>(v, 1)
                // has already used its one setting. A limit of 0 or less makes every set throw.
                if (count >= limit)
                    throw new InvalidOperationException(
                        $"Cant set value because setting limit are reached ({limit})");
                count++;
                this.value = value;
            }
        }

        public static SettingLimited<T> Once()
        {
            return new SettingLimited<T>(1);
        }
    }
}
