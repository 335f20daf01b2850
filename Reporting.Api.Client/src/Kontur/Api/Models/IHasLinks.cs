using System.Collections.Generic;
using JetBrains.Annotations;
using Kontur.Api.Models;
using Newtonsoft.Json;

namespace Reporting.Api.Client.Kontur.Api.Models
{
	/// <summary>
	/// Represents object structured with links, compatible with <see href="http://stateless.co/hal_specification.html">hal+json </see>
	/// </summary>
	[PublicAPI]
	public interface IHasLinks
	{
		/// <summary>
		/// A null Links list is left out of the JSON instead of being written as null.
		/// </summary>
		[JsonProperty(PropertyName = "links", NullValueHandling = NullValueHandling.Ignore)]
		List<Link> Links { get; }
	}
}
