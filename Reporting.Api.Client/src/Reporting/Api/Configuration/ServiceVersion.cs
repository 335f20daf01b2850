/*
 * Compile-time constant that holds the service version string.
 */
using JetBrains.Annotations;

namespace Reporting.Api.Configuration
{
	public class ServiceVersion
	{
		[NotNull, UsedImplicitly]
		public const string Value = "0.11.1";
	}
}
