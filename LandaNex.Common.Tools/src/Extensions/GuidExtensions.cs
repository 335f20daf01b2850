namespace LandaNex.Common.Tools.Extensions
{
    using System;

    using JetBrains.Annotations;

    public static class GuidExtensions
    {
        /// <summary>
        /// The "N" form: 32 hex digits without hyphens or braces.
        /// </summary>
        [NotNull]
        public static string ToNString(this Guid guid)
        {
            return guid.ToString("N");
        }
    }
}
