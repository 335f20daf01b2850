/*
 * Passes a document's IFNS and MRI codes, together with the configured code, to the injected
 * checker. This happens only when the document says its form supplied the MRI code.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport
{
	public class FnsDocumentMriCodeChecker : IFnsDocumentMriCodeChecker
	{
		public FnsDocumentMriCodeChecker(IMriCodeChecker mriCodeChecker)
		{
			this.mriCodeChecker = mriCodeChecker;
		}

		public void CheckMriCode([CanBeNull] string settingCode, [NotNull] LandaNexFnsDocument document)
		{
			if(document.MriCodeProvidedByForm)
				mriCodeChecker.CheckMriCode(document.IfnsCode, document.MriCode, settingCode, document);
		}

		private readonly IMriCodeChecker mriCodeChecker;
	}
}
