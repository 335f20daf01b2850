/*
 * Rejects an FNS document whose form claims to supply the MRI code while that code is null or
 * empty, raising DocumentFormatException. A non-null document without that claim always passes.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport
{
	public class FnsReportMriCodeExistanceChecker : IFnsReportMriCodeExistanceChecker
	{
		public void Check(LandaNexFnsDocument fnsDocument)
		{
			if(fnsDocument == null)
				throw new ArgumentNullException("fnsDocument");

			if(fnsDocument.MriCodeProvidedByForm && String.IsNullOrEmpty(fnsDocument.MriCode))
			{
				throw new DocumentFormatException("Отсутствует второй идентификатор получателя в ИдФайл.");
			}
		}
	}
}
