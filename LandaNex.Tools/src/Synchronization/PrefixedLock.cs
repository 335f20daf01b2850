/*
 * Provides a process-wide lock over hierarchical names. A prefix array is joined with slashes
 * under "root": null gives "root", and ["a","b"] gives "root/a/b". Acquire waits while any held
 * key is a prefix of the new key, or the new key is a prefix of a held one. Release removes the
 * key and wakes all waiters, so each one rechecks for conflicts. All of this runs under one global
 * monitor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Synchronization
{
    public static class PrefixedLock
    {
        public static void Acquire(string[] prefix = null)
        {
            var key = CreateKeyFromPrefix(prefix);

            Monitor.Enter(globalLockObj);
            try
            {
                // The check compares characters, ignoring case, not path segments, so holding
                // "root/a" blocks "root/a/b", "root" and also "root/ab". The lock is not
                // reentrant: a second Acquire of a held key waits until that key is released.
                while (LockObjects.Any(kvp => IsOneAPrefixOfAnother(kvp.Key, key)))
                {
                    Monitor.Wait(globalLockObj);
                }

                LockObjects[key] = new object();
                // Monitor ownership is per thread, so Release must run on the acquiring thread, or
                // Monitor.Exit throws SynchronizationLockException.
                Monitor.Enter(LockObjects[key]);
            }
            finally
            {
                Monitor.Exit(globalLockObj);
            }
        }

        private static bool IsOneAPrefixOfAnother(string lhs, string rhs)
        {
            return lhs.StartsWith(rhs, StringComparison.OrdinalIgnoreCase) ||
                   rhs.StartsWith(lhs, StringComparison.OrdinalIgnoreCase);
        }

        public static void Release(string[] prefix = null)
        {
            var key = CreateKeyFromPrefix(prefix);

            Monitor.Enter(globalLockObj);
            try
            {
                if (!LockObjects.ContainsKey(key))
                {
                    throw new InvalidOperationException($"Prefix '{key}' is not locked");
                }

                Monitor.Exit(LockObjects[key]);
                LockObjects.Remove(key);
                Monitor.PulseAll(globalLockObj);
            }
            finally
            {
                Monitor.Exit(globalLockObj);
            }
        }

        private static string CreateKeyFromPrefix([CanBeNull] string[] prefix)
        {
            return string.Join("/", RootPrefix.Concat(prefix ?? Enumerable.Empty<string>()));
        }

        private static readonly object                      globalLockObj = new object();
        private static readonly Dictionary<string, object> LockObjects  = new Dictionary<string, object>();
        private static readonly string[]                    RootPrefix    = {"root"};
    }
}
