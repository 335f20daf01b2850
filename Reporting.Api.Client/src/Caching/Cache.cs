/*
 * Process-wide string-keyed object cache, created on first access to Global.
 */
namespace Reporting.Api.Client.Caching
{
	internal class Cache : Cache<string, object>
	{
		private static Cache global;

		public static Cache Global => global ?? (global = new Cache());
	}
}
