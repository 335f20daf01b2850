/*
 * Finds concrete classes that derive from or implement a given type among the types of a fixed
 * list of loaded assemblies. The type list is built once per instance on first use, under a lock,
 * and every later call filters that array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Types
{
	[InstanceIsThreadSafe]
	public class LandaNexTypesProvider : IKELiteTypesProvider
	{
		#region Implementation of IKELiteTypesProvider

		public Type[] GetHeirClasses(Type mainType)
		{
			if(mainType == null) throw new ArgumentNullException("mainType");
			// mainType itself is included when it is a concrete class, since IsAssignableFrom
			// holds for a type and itself.
			return Types.Where(x => x.IsClass && !x.IsAbstract && mainType.IsAssignableFrom(x)).ToArray();
		}

		/// <summary>
		/// Only LandaNex assemblies already loaded at the first call are scanned; assemblies loaded
		/// later are never seen.
		/// </summary>
		private Type[] GetTypes()
		{
			return AppDomain.CurrentDomain.GetAssemblies()
				.Where(x => landaNexAssemblyNames.Contains(x.GetName().Name))
				.SelectMany(x => x.GetTypes())
				.Where(x => !x.HasAttribute<CompilerGeneratedAttribute>(false))
				.ToArray();
		}

		private IEnumerable<Type> Types
		{
			get
			{
				if(types == null)
				{
					lock(lockObject)
					{
						if(types == null)
						{
							// If GetTypes throws, for example a ReflectionTypeLoadException from
							// Assembly.GetTypes, types stays null and the next access tries again.
							types = GetTypes();
						}
					}
				}
				return types;
			}
		}

		#endregion

		/// <summary>
		/// Matched against each assembly's simple name with exact, case-sensitive comparison.
		/// </summary>
		private static readonly ISet<string> landaNexAssemblyNames = new HashSet<string>
			{
				"KE.API",
				"LandaNex.Core",
				"ReportsSender",
				"LandaNex.Tools",
				"LandaNex.Updater",
			};

		private readonly object lockObject = new object();
		private Type[] types;
	}
}
