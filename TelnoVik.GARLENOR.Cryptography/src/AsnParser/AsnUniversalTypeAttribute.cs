/*
 * Marker attribute with no members, placed on the classes for universal types.
 */
using System;

namespace TelnoVik.GARLENOR.Cryptography.AsnParser
{
    [AttributeUsage(AttributeTargets.Class)]
    internal class AsnUniversalTypeAttribute : Attribute
    {
    }
}
