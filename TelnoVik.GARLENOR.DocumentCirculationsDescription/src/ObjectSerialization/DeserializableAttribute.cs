/*
 * Marks classes only and carries no data, so its presence alone tags a class, as the Broadcast
 * containers show.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
	/// <summary>
	/// Атрибут объектов-десериаблов
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DeserializableAttribute : Attribute
	{
		/// <summary>
		/// Takes no arguments, so the attribute is applied as a bare [Deserializable].
		/// </summary>
		public DeserializableAttribute()
		{
		}
	}
}
