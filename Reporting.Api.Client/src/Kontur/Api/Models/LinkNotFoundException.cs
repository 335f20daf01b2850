using System;
using JetBrains.Annotations;

namespace Reporting.Api.Client.Kontur.Api.Models
{
	/// <summary>
	/// This exception is thrown when the specified link is not found
	/// </summary>
	[PublicAPI]
	public sealed class LinkNotFoundException : Exception {
		/// <summary>
		/// Thrown by LinkExtensions.GetLink and GetUri when no link matches.
		/// </summary>
		public LinkNotFoundException([NotNull] string message) : base(message) {
		}
	}
}
