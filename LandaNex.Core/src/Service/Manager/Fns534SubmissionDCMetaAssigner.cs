/*
 * Stores key/value meta entries on a submission circulation, taken from its parsed submission
 * document. The first injected extractor whose KND list contains the document's KND produces the
 * entries. Each entry is saved through the meta-info manager. If no extractor matches, nothing is
 * saved and no error is raised.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.DCMetaExtractors;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
	public class Fns534SubmissionDCMetaAssigner : IFns534SubmissionDCMetaAssigner
	{
		public Fns534SubmissionDCMetaAssigner(
			[NotNull] IDCMetaInfosManager dcMetaInfosManager,
			[NotNull] IFns534SubmissionDCMetaExtractor[] metaExtractors)
		{
			this.dcMetaInfosManager = dcMetaInfosManager ?? throw new ArgumentNullException(nameof(dcMetaInfosManager));
			this.metaExtractors = metaExtractors ?? throw new ArgumentNullException(nameof(metaExtractors));
		}

		public void AssignToDCFromDocument(IFns534SubmissionDC dc, LandaNexFnsDocument parsedSubmissionDocument)
		{
			if (dc == null)
				throw new ArgumentNullException(nameof(dc));
			if (parsedSubmissionDocument == null)
				throw new ArgumentNullException(nameof(parsedSubmissionDocument));
			// The array order decides which extractor wins when several list the same KND, because
			// only the first match is used.
			var metaExtractor = metaExtractors.FirstOrDefault(extractor => extractor.Knds.Any(knd => knd == parsedSubmissionDocument.Knd));
			if (metaExtractor == null)
				return;
			foreach (var meta in metaExtractor.GetDCMetas(parsedSubmissionDocument))
				dcMetaInfosManager.Save(dc, meta.Key, meta.Value);
		}

		private readonly IDCMetaInfosManager dcMetaInfosManager;
		private readonly IFns534SubmissionDCMetaExtractor[] metaExtractors;
	}
}
