/*
 * Describes a type's assembly as its simple name and its version, joined by one space.
 */
using System;
using System.Reflection;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Types
{
	public class TypeInformationProvider : ITypeInformationProvider
	{
		#region Implementation of ITypeInformationProvider

		public string GetAssemblyInformation(Type type)
		{
			if (type == null)
				throw new ArgumentNullException("type");
			// The name and version come from the assembly that defines the type, not from the
			// caller's assembly.
			AssemblyName assemblyName = type.Assembly.GetName();
			return String.Join(" ", new[]
				{
					assemblyName.Name,
					assemblyName.Version.ToString(),
				});
		}

		#endregion
	}
}
