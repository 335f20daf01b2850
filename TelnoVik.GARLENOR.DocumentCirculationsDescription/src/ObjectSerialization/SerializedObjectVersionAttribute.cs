/*
 * Class-level attribute holding a version parsed by System.Version from its string. For example,
 * "1.2" gives major 1 and minor 2, and a malformed string makes the attribute constructor throw.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SerializedObjectVersionAttribute : Attribute
    {
        public SerializedObjectVersionAttribute(string stringVersion)
        {
            value = new Version(stringVersion);
        }

        public Version Value { get { return value; } }

        private readonly Version value;
    }
}
