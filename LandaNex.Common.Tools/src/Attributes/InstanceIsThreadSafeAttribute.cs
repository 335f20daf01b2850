/*
 * Marker attribute with no members, for classes, structs and interfaces; MemoryCache carries it.
 */
namespace LandaNex.Common.Tools.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
    public class InstanceIsThreadSafeAttribute : Attribute
    {
    }
}
