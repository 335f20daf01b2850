/*
 * Creates a non-null T from stream content; inputProperties is optional and defaults to null.
 */
using System.Collections.Generic;
using System.IO;

using JetBrains.Annotations;

using TelnoVik.Formats;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats
{
	public interface IDocumentsFactory<out T>
	{
		[NotNull]
		T Create([NotNull] Stream content, [CanBeNull] IEnumerable<PropEntry> inputProperties = null);
	}
}
