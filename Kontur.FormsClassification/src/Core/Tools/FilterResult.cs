/*
 * Holds a resource list split into filtered and not filtered parts.
 */
using System.Collections.Generic;

namespace Kontur.FormsClassification.Core.Tools
{
	public class FilterResult
	{
		public List<NamedStream> NotFilteredResources { get; set; }
		public List<NamedStream> FilteredResources { get; set; }
	}
}
