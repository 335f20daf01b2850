/*
 * A document stub for preliminary check results that is stamped with the local time at
 * construction and exposed as exportable HTML content.
 */
using System;


namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
	public class PFRChecksSummaryDocumentStub : DocumentStub
	{
		public PFRChecksSummaryDocumentStub(
			[NotNull] IDC dc,
			byte[] content)
			: base(dc, content, DateTime.Now)
		{
		}

		public override string UserType { get { return "Результат предварительной проверки"; } }

		public override bool IsExportable { get { return true; } }

		public override ContentType ContentType { get { return ContentType.Html; } }
	}
}
