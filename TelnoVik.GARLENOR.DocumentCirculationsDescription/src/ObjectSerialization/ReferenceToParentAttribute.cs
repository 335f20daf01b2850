/*
 * Field-only attribute that marks a field as a reference to a parent object. Its BagName can be
 * set where the attribute is applied and starts empty.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class ReferenceToParentAttribute : Attribute
	{
		public ReferenceToParentAttribute()
		{
		}

		public string BagName
		{
			#region get
			get
			{
				#region U
				return bagName;
				#endregion
			}
			#endregion
			#region set
			set
			{
				#region U
				bagName = value;
				#endregion
			}
			#endregion
		}

		#region data
		private string bagName = "";
		#endregion
	}
}
