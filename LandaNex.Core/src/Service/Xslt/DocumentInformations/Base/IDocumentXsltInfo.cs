/*
 * Describes one XSLT rendering: whether it fits a document, the source data and stylesheet text,
 * optional parameters, the DC and document types it covers, and whether the output is HTML or
 * text.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base
{
	public interface IDocumentXsltInfo
	{
		bool IsSuitableFor([NotNull] IDocument document);

		IDataWithSize GetData([NotNull] IDocument document);

		[NotNull]
		string GetXslt([NotNull] IDocument document);

		/// <summary>
		/// May return null, so callers must handle the case of having no parameters.
		/// </summary>
		[CanBeNull]
		Dictionary<string, object> ExtractXsltTransformationParams([NotNull] IDocument document);

		[CanBeNull]
		Type DCType { get; }

		[NotNull]
		Type[] DocumentTypes { get; }

		XsltTransformationType XsltTransformationResultType { get; }
	}
}
