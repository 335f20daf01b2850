/*
 * Reflection helpers that read a non-public instance field or property by name from an object's
 * runtime type.
 */
using System.Reflection;
using TelnoVik.GARLENOR.DOM.Helpers;

namespace TelnoVik.GARLENOR.Forms.Ndfl2
{
    internal static class ObjectEx
    {
        public static T GetPrivateField<T>(this object obj, string fieldName) where T : class
        {
            if(obj == null)
                throw new System.NullReferenceException();
            // Private members declared only on a base class are not found by GetField. A value
            // that is not a T comes back as null.
            return obj.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField).Return(field => field.GetValue(obj)) as T;
        }

        public static T GetPrivateProperty<T, pT>(this object obj, string propertyName) where T : class where pT : class
        {
            if (obj == null)
                throw new System.NullReferenceException();
            // The object must be a pT, or InvalidCastException is thrown before the property
            // lookup.
            var ccChild = obj as pT;
            if (ccChild == null)
                throw new System.InvalidCastException();
            return ccChild.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetProperty).GetValue(ccChild, null ) as T;
        }
    }
}
