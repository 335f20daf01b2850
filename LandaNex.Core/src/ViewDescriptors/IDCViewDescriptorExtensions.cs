/*
 * Extracts the document ids of descriptors, in their order, into a new list.
 */
using System.Collections.Generic;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors
{
	public static class IDCViewDescriptorExtensions
	{
		public static IList<System.Guid> ToIds(this IEnumerable<IDCViewDescriptor> descriptors)
		{
			return descriptors.Select(dc => dc.Id).ToList();
		}
	}
}
