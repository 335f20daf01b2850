/*
 * Service description model: a name plus the links inherited from HasLinks.
 */
using JetBrains.Annotations;

namespace Reporting.Api.Client.Kontur.Api.Models {
	[PublicAPI]
	public class ServiceDescription : HasLinks {
		public string Name { get; set; }
	}
}
