/*
 * Typed form of Attribute.GetCustomAttribute: returns the single attribute of type T, or null when
 * there is none.
 */
using System;
using System.Reflection;

namespace Kontur.Forms.Flash.Utils.Emit.Objects
{
    public static class MethodInfoExtensions
    {
        public static T GetCustomAttribute<T>(this MemberInfo memberInfo) where T : Attribute
        {
            return (T) Attribute.GetCustomAttribute(memberInfo, typeof (T));
        }
    }
}
