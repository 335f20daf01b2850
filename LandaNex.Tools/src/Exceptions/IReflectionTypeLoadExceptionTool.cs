/*
 * Turns the loader exceptions of a possibly null ReflectionTypeLoadException into one non-null
 * string.
 */
using System.Reflection;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Exceptions
{
	public interface IReflectionTypeLoadExceptionTool
	{
		[NotNull]
		string ConvertLoaderExceptionsToString([CanBeNull] ReflectionTypeLoadException exception);
	}
}
