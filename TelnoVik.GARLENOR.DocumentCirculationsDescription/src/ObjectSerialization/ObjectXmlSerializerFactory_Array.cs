/*
 * Factory that returns a serializer writing each element as an "item" child for types assignable
 * to Array, and returns null for every other type.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
	internal class ObjectXmlSerializerFactory_Array : ObjectXmlSerializerFactory
	{
		public override ObjectXmlSerializer Create(Type type)
		{
			#region U
			if(typeof(Array).IsAssignableFrom(type))
				return new ObjectXmlSerializer_Array(type.GetElementType(), "item");
			return null;
			#endregion
		}
	}
}
