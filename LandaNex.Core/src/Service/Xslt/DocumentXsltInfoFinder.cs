/*
 * Returns the first XSLT info whose IsSuitableFor accepts the document, or null when none does.
 * The provider's array is loaded on the first FindFor and reused after that, so its order decides
 * which info wins when several are suitable.
 */
using System;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt
{
    public class DocumentXsltInfoFinder : IDocumentXsltInfoFinder
	{
		public DocumentXsltInfoFinder([NotNull] IDocumentXsltInfoProvider xsltInfoProvider)
		{
			this.xsltInfoProvider = xsltInfoProvider ?? throw new ArgumentNullException(nameof(xsltInfoProvider));
		}

		public IDocumentXsltInfo FindFor(IDocument document)
		{
			if (document == null)
				throw new ArgumentNullException(nameof(document));
			return XsltInformations.FirstOrDefault(x => x.IsSuitableFor(document));
		}

		/// <summary>
		/// Loads the array on first access and keeps it for the finder's lifetime, so later changes
		/// in the provider are not seen.
		/// </summary>
		private IDocumentXsltInfo[] XsltInformations => xsltInformations ?? (xsltInformations = xsltInfoProvider.Get());
		private IDocumentXsltInfo[] xsltInformations;
		private readonly IDocumentXsltInfoProvider xsltInfoProvider;
	}
}
