/*
 * Exports a file and its certificates as one Diadoc message between two fixed boxes. The
 * constructor checks that both boxes exist through GetBox, so a missing box makes construction
 * fail with an ArgumentException, and other failures with an ApplicationException, before any
 * export.
 */
using System;
using System.Collections.Generic;
using System.IO;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.Exporters
{
	public class DiadocContentExporter : IContentExporter
	{
		public DiadocContentExporter(DiadocClient diadocClient, string fromBoxId, string toBoxId)
		{
			this.diadocClient = diadocClient;
			this.fromBoxId = fromBoxId;
			this.toBoxId = toBoxId;

			// The sender box is checked first, so when both boxes are missing the error names the
			// sender.
			this.diadocClient.GetBox(fromBoxId);
			this.diadocClient.GetBox(toBoxId);
		}

		public void Export(string filename, IDataWithSize content, IDataWithSize[] certificateContents)
		{
			IList<Core.Data.IFileDocumentProxy> diadocDocs = new List<Core.Data.IFileDocumentProxy>();
			diadocDocs.Add(new Core.Data.FileDocumentProxy(Guid.NewGuid(), content, filename));

			// Every certificate gets the same name, the exported filename with a .cer extension:
			// "report.xml" with two certificates gives two attachments both named "report.cer".
			foreach (var doc in certificateContents)
				diadocDocs.Add(new Core.Data.FileDocumentProxy(Guid.NewGuid(), doc, Path.ChangeExtension(filename, ".cer")));

			diadocClient.PostMessage(diadocDocs, fromBoxId, toBoxId);

		}

		/// <summary>
		/// Returns null, so this exporter provides no sanitizer for property values.
		/// </summary>
		public ITextSanitizer PropertyValueSanitizer { get { return null; } }

		private readonly IDiadocClient diadocClient;
		private readonly string fromBoxId;
		private readonly string toBoxId;
	}
}
