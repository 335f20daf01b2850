/*
 * Exposes a settable base API address that must not be null.
 */
using System;
using JetBrains.Annotations;

namespace Reporting.Api.Client.Senders
{
	public interface IHasApiUri
	{
		[NotNull]
		Uri ApiUri { get; set; }
	}
}
