/*
 * Marker attribute with no members, usable once per class and not inherited.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Interop
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    internal class RegisteredComTypeAttribute : Attribute
    {
    }
}
