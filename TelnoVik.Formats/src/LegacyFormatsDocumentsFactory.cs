/*
 * Resolves which form a report stream holds, then builds the matching document type by testing the
 * form id against an ordered chain of format checks, where the first match wins. The
 * classification provider's snapshot supplies the resolver and the format predicates, and each
 * builder gets the same stream. The stream is rewound before resolution and again before a builder
 * reads it, because resolving consumes it. Any failure along the way reaches the caller as a
 * DocumentFormatException whose message joins the whole inner exception chain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Kontur.FormsClassification;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Core.Tools;
using Kontur.FormsClassification.Trash;
using Kontur.FormsClassification.Tools;
using TelnoVik.Formats.Fns;
using TelnoVik.Formats.Fns.PropertiesGetters;
using TelnoVik.Formats.Fns.ReportingPeriodReaders;
using TelnoVik.Formats.Fns.Tools;
using TelnoVik.Formats.Ion;
using TelnoVik.Formats.Pfr;
using TelnoVik.Formats.Pfr.PropertiesGetters;
using TelnoVik.Formats.Fss;
using TelnoVik.Formats.Stat;
using TelnoVik.GARLENOR.DOM.Documents.Fns;
using TelnoVik.GARLENOR.DOM.Documents.PFR;
using TelnoVik.GARLENOR.Forms.Ndfl2;
using Form = Kontur.FormsClassification.Form;

namespace TelnoVik.Formats
{
	/// <summary>
	/// Public entry for legacy formats; every overload ends in the three-argument Create, which
	/// calls UnsafeGetReportInfo.
	/// </summary>
	public class LegacyFormatsDocumentsFactory : IDocumentsFactory<IDocument>
	{
		/// <summary>
		/// Source of the classification snapshot (resolver and format predicates), which is read on
		/// each call rather than cached.
		/// </summary>
		private readonly IClassificationProvider classificationProvider;

		public LegacyFormatsDocumentsFactory(IClassificationProvider classificationProvider)
		{
			this.classificationProvider = classificationProvider;
		}

		/// <summary>
		/// Delegates to the three-argument Create with no input properties and no scenario name.
		/// </summary>
		public IDocument Create(Stream content, string propertiesScenario = null)
		{
			return Create(content, null, null);
		}

		/// <summary>
		/// Delegates to the three-argument Create with the given input properties and no scenario
		/// name.
		/// </summary>
		public IDocument Create(Stream content, IEnumerable<PropEntry> inputProperties, DocumentsFactoryMode mode = DocumentsFactoryMode.LegacyFormats, Vostok.Logging.Abstractions.ILog log = null, string propertiesScenario = null)
		{
			return Create(content, inputProperties, null);
		}

		/// <summary>
		/// A null stream is rejected before any reading; otherwise the result comes from
		/// UnsafeGetReportInfo and its failures are translated.
		/// </summary>
		public IDocument Create(Stream content, IEnumerable<PropEntry> inputProperties, string scenarioName)
		{
			if (content == null)
				throw new ArgumentNullException("content");

			// Rewinds so resolution starts at the first byte even if the caller has already read
			// the stream; a non-seekable stream is read from its current position.
			if (content.CanSeek)
				content.Seek(0, SeekOrigin.Begin);

			try
			{
				return UnsafeGetReportInfo(content, inputProperties, scenarioName);
			}
			catch (Exception e)
			{
				// Every exception type is wrapped, including a DocumentFormatException thrown
				// deeper down, so the caller sees one exception type whose message is the fixed
				// prefix plus all chained messages.
				throw new DocumentFormatException("Неверный формат документа. " + GetFormatExceptionMessage(e), e);
			}
		}

		/// <summary>
		/// Concatenates messages from the outer exception down its InnerException chain with no
		/// separator; for an outer "A." wrapping "B.", the result is "A.B.".
		/// </summary>
		private static string GetFormatExceptionMessage(Exception exception)
		{
			return exception.InnerException == null
				       ? exception.Message
				       : exception.Message + GetFormatExceptionMessage(exception.InnerException);
		}

		private IDocument UnsafeGetReportInfo(Stream content, IEnumerable<PropEntry> inputProperties, string scenarioName)
		{
			// One snapshot supplies the resolver, so resolution uses a single consistent
			// classification state.
			var classificationSnapshot = classificationProvider.Snapshot;
			var resolver = classificationSnapshot.Resolver;

			// Resolve reads the stream to identify the form; scenarioName can steer resolution.
			var form = resolver.Resolve(content, scenarioName, out var formVariantId);
			var formatsTrash = classificationProvider.Snapshot.ClassificationTrash;

			// Поиск по статотчетам должен быть приоритетнее
			if (form == null && scenarioName == "stat")
			{
				// The stat builder accepts a null form: the document then gets null names and form
				// id 0.
				return CreateStatDocument(classificationProvider, null, content);
			}

			// gfv is the full form id that every format predicate and GetGF below are tested
			// against.
			int gfv = form.Id;
			// Resolution has consumed the stream, so it is rewound before a builder parses it.
			if (content.CanSeek)
				content.Seek(0, SeekOrigin.Begin);
			// 2-NDFL variants below 3 are parsed as an Ndfl2Document and mapped by
			// CreateFrom2Ndfl; variant 3 and higher go through the generic FNS getter. For
			// example, VariantId 2 takes the first branch and VariantId 3 the second.
			if (formatsTrash.Is2Ndfl(gfv))
				return form.VariantId < 3
					? CreateFrom2Ndfl(formatsTrash, new Ndfl2Document(content), form)
					: new FnsDocument(formatsTrash, form, new PropertiesGetter2Ndfl(classificationProvider, content, gfv, new ReportingPeriodReader2Ndfl()));
			// This must stay ahead of the general IsFormat2 check, or spirit forms in format 2
			// would get the ordinary F2 period reader and the input properties.
			if (formatsTrash.IsSpirtForm(gfv) && formatsTrash.IsFormat2(gfv))
				return new FnsDocument(formatsTrash, form, new PropertiesGetterTxt(classificationProvider, content, gfv, new ReportingPeriodReaderAlcoF2(), false));
			// Both format-5 subsets here must precede the general format-5 branch further down,
			// which would otherwise capture them.
			if (formatsTrash.IsFormat5(gfv) && IsBuhOtchetnost(form))
				return new FnsDocument(formatsTrash, form, new PropertiesGetterF5BuhOtch(classificationProvider, content, gfv, new ReportingPeriodReaderF5(gfv)));
			if (formatsTrash.IsFormat5(gfv) && IsNds504(form))
				return new FnsDocument(formatsTrash, form, new PropertiesGetterF5Nds504(classificationProvider, content, gfv, new ReportingPeriodReaderF5(gfv)));
			// GetGF reduces the full form id to a group-and-format code; two specific codes get
			// dedicated getters here.
			if (IdHelperCore.GetGF(gfv) == 106200)
				return new FnsDocument(formatsTrash, form, new PropertiesGetterRequestCU(classificationProvider, content, gfv, new ReportingPeriodReaderRequestCU()));
			if (IdHelperCore.GetGF(gfv) == 107400)
				return new FnsDocument(formatsTrash, form, new PropertiesGetterInventory(classificationProvider, content, gfv, new ReportingPeriodReaderF5(gfv)));
			// Formats 2 and 3 are the only FNS branches that forward the caller's input properties
			// to the getter.
			if (formatsTrash.IsFormat2(gfv))
				return new FnsDocument(formatsTrash, form, new PropertiesGetterTxt(classificationProvider, content, gfv, new ReportingPeriodReaderF2(), inputProperties, false));
			if (formatsTrash.IsFormat3(gfv))
				return new FnsDocument(formatsTrash, form, new PropertiesGetterTxt(classificationProvider, content, gfv, new ReportingPeriodReaderF3(), inputProperties, false));
			if (formatsTrash.IsFormat4(gfv))
				return new FnsDocument(formatsTrash, form, new PropertiesGetterF4(classificationProvider, content, gfv, new ReportingPeriodReaderF4()));
			// Besides format 5 itself, four further GF codes share the generic format-5 getter.
			if (formatsTrash.IsFormat5(gfv) || IdHelperCore.GetGF(gfv) == 600400 || IdHelperCore.GetGF(gfv) == 600500 || IdHelperCore.GetGF(gfv) == 600600 || IdHelperCore.GetGF(gfv) == 600700)
				return new FnsDocument(formatsTrash, form, new PropertiesGetterF5(classificationProvider, content, gfv, new ReportingPeriodReaderF5(gfv)));
			if (formatsTrash.IsIonForm(gfv))
				return new IonDocument(formatsTrash, form, new PropertiesGetterIon(classificationProvider, content, gfv, new ReportingPeriodReaderIon()));
			if (formatsTrash.IsStatForm(gfv))
				return CreateStatDocument(classificationProvider, form, content);
			if (formatsTrash.IsFssForm(gfv))
				return CreateFssDocument(classificationProvider, form, content);
			if (formatsTrash.IsPfrForm(gfv))
				return CreatePfrDocument(form, content, inputProperties);
			// Reached when no predicate matches; Create wraps this in DocumentFormatException.
			throw new FormatException("Не удалось определить форму по содержимому отчета");
		}

		/// <summary>
		/// Builds a PFR document from the parsed PFR file. The stream is seeked without a CanSeek
		/// check, so it must be seekable.
		/// </summary>
		private PfrDocument CreatePfrDocument(Form form, Stream content, IEnumerable<PropEntry> inputProperties)
		{
			try
			{
				content.Seek(0, SeekOrigin.Begin);
				var pfrDocumentFactory = new PfrDocumentFactory(content);
				var document = pfrDocumentFactory.GetPfrDocument();
				var period = GetPfrReportingPeriod(document.ReportingPeriod, document.CalculatingPeriod);
				var additionalProperties = GetPfrAdditionalProperties(content, document, form);
				// A BatchNumber of 0 falls back to UnitBatchNumber, so a document without a batch
				// number still carries the unit's number.
				return new PfrDocument(PfrDocumentsFactory.GetFilename(document, inputProperties), form.ShortName,
				                       document.BatchNumber == 0 ? document.UnitBatchNumber : document.BatchNumber, period, document.PFRRegistrationNumber, document.CorrectionType,
				                       document.FormType, additionalProperties, form.Id,
				                       document.EmployerName, document.Inn, document.Kpp);
			}
			catch (PFRFileNameNotFoundException e)
			{
				// This exception is itself caught in Create and wrapped again with the general
				// prefix.
				throw new DocumentFormatException("Не указано имя файла", e);
			}
		}

		/// <summary>
		/// Handles both a resolved stat form and the null-form fallback; form-derived fields become
		/// null and the id becomes 0 when form is null.
		/// </summary>
		private static StatDocument CreateStatDocument(IClassificationProvider classificationProvider, Form form, Stream content)
		{
			var getter = GetStatPropertiesGetter(classificationProvider, form, content);
			return new StatDocument(form?.Name,
			                        form?.ShortName,
			                        getter.PeriodCode,
			                        getter.PeriodCodeString,
			                        getter.Period,
			                        getter.PeriodDescription,
			                        getter.Okpo,
			                        getter.Okud,
			                        getter.Idf,
			                        getter.Idp,
			                        getter.ReportType,
			                        getter.FileName,
			                        getter.AdditionalProperties,
			                        form?.Id ?? 0);
		}

		/// <summary>
		/// The plain stat getter is used unless the form is an actual accounting-stat form. In that
		/// case the stream is resolved again without a scenario to find the accounting form, and
		/// both ids go to BuhStatPropertiesGetter.
		/// </summary>
		private static IStatPropertiesGetter GetStatPropertiesGetter(IClassificationProvider classificationProvider, Form form, Stream content)
		{
			if (form == null || !classificationProvider.Snapshot.ClassificationTrash.IsBuhStatActualForm(form.Id))
				return new StatPropertiesGetter(classificationProvider, form?.Id ?? 0, content);

			var buhForm = classificationProvider.Snapshot.Resolver.Resolve(content, null);
			// The second Resolve consumed the stream, so it is returned to its origin before the
			// getter reads it.
			content.SeekToOrigin();
			return new BuhStatPropertiesGetter(classificationProvider, form.Id, buhForm.Id, content);
		}

		/// <summary>
		/// Unlike the stat builder, this dereferences form directly; it is only reached with a
		/// resolved form.
		/// </summary>
		private static FssDocument CreateFssDocument(IClassificationProvider classificationProvider, Form form, Stream content)
		{
			var getter = new FssPropertiesGetter(classificationProvider, form, content);
			return new FssDocument(form.Name,
			                       form.ShortName,
			                       getter.PeriodCode,
			                       getter.Period,
			                       getter.PeriodDescription,
			                       getter.NumCorr,
			                       getter.Name,
			                       getter.Inn,
			                       getter.Kpp,
			                       getter.Ogrn,
			                       getter.RegNum,
			                       getter.DopNum,
			                       getter.KpsNum,
			                       getter.Upoln,
			                       getter.FileName,
			                       getter.AdditionalProperties,
			                       form.Id);
		}

		/// <summary>
		/// An explicit reporting period wins. Otherwise a calculating year between 1 and 9999, the
		/// range DateTime accepts, becomes that whole calendar year (2015 gives 1 Jan 2015 to 31
		/// Dec 2015). Any other value, such as 0, gives null.
		/// </summary>
		private static DatePeriod GetPfrReportingPeriod(ReportingPeriod reportingPeriod, int calculatingPeriod)
		{
			return reportingPeriod != null ? new DatePeriod(reportingPeriod.Begin, reportingPeriod.End) :
			       calculatingPeriod >= 1 && calculatingPeriod <= 9999 ? new DatePeriod(new DateTime(calculatingPeriod, 1, 1), new DateTime(calculatingPeriod, 12, 31)) : null;
		}

		/// <summary>
		/// Picks a form-specific additional-properties getter by the form's short name, or an empty
		/// set for any other form, then always adds the correction number and the form id.
		/// </summary>
		private IEnumerable<PropEntry> GetPfrAdditionalProperties(Stream content, IPFRDocument document, Form form)
		{
			int actualNumberOfCorrection;
			// A missing or non-numeric CorrectionType leaves the number at 0, so
			// "CorrectionNumber" is then "0".
			int.TryParse(document.CorrectionType, out actualNumberOfCorrection);

			HashSet<PropEntry> result;
			switch (form.ShortName)
			{
				case "АДВ-6-2":
					result = new AdditionalPropertiesGetterAdv62(content, classificationProvider, form.Id).GetAdditionalProperties();
					break;
				case "АДВ-11":
					result = new AdditionalPropertiesGetterAdv11(content, classificationProvider, form.Id).GetAdditionalProperties();
					break;
				case "АДВ-10":
					result = new AdditionalPropertiesGetterAdv10(content, classificationProvider, form.Id).GetAdditionalProperties();
					break;
				case "РСВ-1":
					result = new AdditionalPropertiesGetterRsv1(content).GetAdditionalProperties();
					break;
				case "РСВ-2":
					result = new AdditionalPropertiesGetterRsv2(content).GetAdditionalProperties();
					break;
				case "РСВ-1 (Раздел 6)":
					result = new AdditionalPropertiesGetterRsv1_6(content).GetAdditionalProperties();
					break;
				default:
					result = new HashSet<PropEntry>();
					break;
			}
			result.Add(new PropEntry("CorrectionNumber", actualNumberOfCorrection.ToString("D")));
			result.Add(new PropEntry("Gfv", form.Id.ToString()));
			return result;
		}

		/// <summary>
		/// True only for group 1, format 10, with variant 12 or higher.
		/// </summary>
		private static bool IsNds504(Form form)
		{
			return form.GroupId == 1 && form.FormatId == 10 && form.VariantId >= 12;
		}

		/// <summary>
		/// Matches group 2 format 29 from variant 2 up, and formats 32, 33 and 45 from variant 1 up
		/// in any group.
		/// </summary>
		private static bool IsBuhOtchetnost(Form form)
		{
			return
					(form.GroupId == 2 && form.FormatId == 29 && form.VariantId >= 2) ||
					(form.FormatId == 32 && form.VariantId >= 1) ||
					(form.FormatId == 33 && form.VariantId >= 1) ||
					(form.FormatId == 45 && form.VariantId >= 1);

		}

		/// <summary>
		/// Maps a parsed 2-NDFL XML document onto an FnsDocument. Sender INN and KPP come from
		/// parsing IdFile, the file name is IdFile plus ".xml", and a fixed set of additional
		/// properties records the file's metadata.
		/// </summary>
		private FnsDocument CreateFrom2Ndfl(IClassificationTrash classificationTrash, Ndfl2Document document, Form form)
		{
			var gfv = form.Id;
			var taxpayer = GetTaxPayer(document.CorporatePerson, document.NaturalPerson);
			var idParsed = IdFile.Parse(document.IdFile);
			var innSender = idParsed.SenderInn;
			var kppSender = idParsed.SenderKpp;
			string filename = document.IdFile + ".xml";
			var additionalProperties = new[]
				{
					new PropEntry("DocId", document.DocId),
					new PropEntry("IdFile", document.IdFile),
					new PropEntry("RecordCount", document.RecordCount.ToString()),
					new PropEntry("ReportingYear", document.ReportingYear.ToString()),
					new PropEntry("FileCreationDate", document.FileCreationDate.ToString("yyyy-MM-dd")),
					new PropEntry("ReportingPeriodCode", "34"),
					new PropEntry("CorrectionNumber", "0"),
					new PropEntry("Gfv", gfv.ToString("D")),
					new PropEntry("FilenamePrefix", "ДОХОД_2НДФЛ"),
					new PropEntry("ContentType", "xml"),
					new PropEntry("Is2ndfl", "true"),
					new PropEntry("Filename", filename),
				};
			// The form counts as actual only when the classification reports its content type as
			// Parametrised.
			var isActualForm = classificationTrash.GetContentType(form.Id) == ContentType.Parametrised;
			return new FnsDocument(classificationTrash, form.Name, form.ShortName, form.Properties["КНД"],
				document.Form.PrizVidDoc,
				new DatePeriod(document.Form.ReportingPeriodBegin, document.Form.ReportingPeriodEnd),
				innSender, kppSender, taxpayer,
				document.IdPol,
				isActualForm, null, "ДОХОД", document.IdPol, additionalProperties, 0
			);
		}

		/// <summary>
		/// A natural person, when present, takes precedence and fills both the name and the last
		/// field. Otherwise the corporate person is used with its KPP, so it must be non-null in
		/// that case.
		/// </summary>
		private static TaxPayer GetTaxPayer(CorporatePerson corporatePerson, NaturalPerson naturalPerson)
		{
			return naturalPerson == null ? new TaxPayer(corporatePerson.FullName, corporatePerson.Inn, corporatePerson.Kpp, null) : new TaxPayer(naturalPerson.FullName, naturalPerson.Inn, null, naturalPerson.FullName);
		}
	}
}
