/*
 * Works out title instances (year, period, correction) for forms and translates them between
 * internal triple period codes and each format's own period values. Title descriptions come from
 * the container, which the constructor initializes. Format properties supply the code-to-value
 * mappings, the period-codes helper builds date periods, and sppfd validates them. The class
 * filters a format's variants by period, reads titles from form XML, normalizes them in both
 * directions, and steps back to the previous period through simple arithmetic on period numbers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Core.Exceptions;
using Kontur.FormsClassification.Core.Periods;
using Kontur.FormsClassification.Resolver;
using Kontur.FormsClassification.Tools;
using Kontur.FormsClassification.Trash;

using Vostok.Logging.Abstractions;

namespace Kontur.FormsClassification.FormatsProperties
{
	public class TitleResolver : ITitleResolver
	{
		/// <summary>
		/// Init on the container runs here, so descriptions are ready before any lookup; the log is
		/// passed only to the container and is not kept.
		/// </summary>
		public TitleResolver(
			Classification classification,
			PeriodCodesHelper periodCodesHelper,
			Sppfd sppfd,
			IFormatProperties formatProperties,
			Kontur.FormsClassification.Resolver.Resolver resolver,
			ClassificationTrash classificationTrash,
			ILog log,
			TitleDescriptionContainer titleDescriptionContainer)
		{
			this.periodCodesHelper = periodCodesHelper;
			this.sppfd = sppfd;
			this.formatProperties = formatProperties;
			this.resolver = resolver;
			this.classificationTrash = classificationTrash;
			this.titleDescriptionContainer = titleDescriptionContainer;
			this.classification = classification;
			titleDescriptionContainer.Init(log);
		}

		public TitleDescription GetFormatTitleDescription(int gf)
		{
			return titleDescriptionContainer.GetFormatTitleDescription(gf);
		}

		public TitleDescription GetFormTitleDescription(int gfv)
		{
			return titleDescriptionContainer.GetFormTitleDescription(gfv);
		}

		public List<int> GetVariants(int gf, TitleInstance titleInstance)
		{
			var variants = classification.GetFormat(gf).Variants;
			return GetVariants(variants, titleInstance);
		}

		/// <summary>
		/// Keeps the input order of gfvs. A variant stays when its description accepts the
		/// instance's period and sppfd accepts the date period built from the instance.
		/// </summary>
		public List<int> GetVariants(List<int> gfvs, TitleInstance titleInstance)
		{
			var ret = new List<int>();

			foreach (var gfv in gfvs)
			{
				var formTitleDescription = GetFormTitleDescription(gfv);

				// A form whose description has no period (NullPeriod) accepts any period; otherwise its
				// period flags must overlap the instance's.
				if (formTitleDescription.Period != PeriodsEnum.NullPeriod
					&& (formTitleDescription.Period & titleInstance.Period) == 0)
					continue;

				var datePeriod = periodCodesHelper.BuildDatePeriod(titleInstance);

				if (!sppfd.IsValidPeriod(gfv,datePeriod))
					continue;

				ret.Add(gfv);
			}

			return ret;
		}

		/// <summary>
		/// For each variant, maps the format's own period value to internal codes and skips the
		/// 0-0-0 code. The HashSet drops a gfv accepted under several codes, and the result is
		/// sorted ascending. A null variant list throws.
		/// </summary>
		public List<int> GetVariants(int gf, int year, int periodValue)
		{
			var ret = new HashSet<int>();

			var format = classification.GetFormat(gf);
			var variants = format.Variants ?? throw new Exception("Invalid XML");
			foreach (var gfv in variants)
			{
				var periodCodes = formatProperties.GetCodesForPropertyValue(gfv, PropertyEnum.Period, periodValue.ToString());
				foreach (var periodCode in periodCodes)
				{
					if (periodCode == @"0-0-0")
						continue;

					PeriodParser.ParsePeriodsString(periodCode, out var period, out var periodModifiers, out var ordinal);

					var formTitleDescription = GetFormTitleDescription(gfv);
					if ((formTitleDescription.Period & period) == 0)
						continue;

					var datePeriod = periodCodesHelper.BuildDatePeriod(gfv, year, periodValue.ToString());
					if (sppfd.IsValidPeriod(gfv, datePeriod))
						ret.Add(gfv);
				}
			}

			return ret.OrderBy(x => x).ToList();
		}

		/// <summary>
		/// Normalizes against the form's title description first, then applies the format-specific
		/// remapping of BackNormalizeTitleInstance.
		/// </summary>
		public TitleInstance NormalizeTitleInstance(int gfv, TitleInstance titleInstance)
		{
			var formTitleDescription = GetFormTitleDescription(gfv);

			var normalized = periodCodesHelper.NormalizeTitleInstance(titleInstance, formTitleDescription);

			return BackNormalizeTitleInstance(gfv, normalized);
		}

		/// <summary>
		/// Returns null when the serialized period cannot be parsed.
		/// </summary>
		public Dictionary<string, string> GetClientDefaultValues(int gfv, string serializedPeriodInstane)
		{
			var titleInstance = Parse(serializedPeriodInstane);

			if (!titleInstance.HasValue)
				return null;

			return GetClientDefaultValues(gfv, titleInstance.Value);
		}

		public TitleInstance? Parse(string serializedPeriod)
		{
			TitleInstance titleInstance;
			if (!periodCodesHelper.TryParseTitleInstance(serializedPeriod, out titleInstance))
				return null;

			return titleInstance;
		}

		/// <summary>
		/// Keys are indexed inner paths from GetIndexedPath. The period entry is added only when
		/// the format maps the internal code to a different value, since an equal value is treated
		/// as unmapped. Correction is written only when the instance carries the Corrections flag.
		/// </summary>
		public Dictionary<string, string> GetClientDefaultValues(int gfv, TitleInstance titleInstance)
		{
			titleInstance = NormalizeTitleInstance(gfv, titleInstance);

			var retval = new Dictionary<string, string>();

			var yearPath = formatProperties.GetPropertyInnerPath(gfv, PropertyEnum.Year);
			if (!String.IsNullOrEmpty(yearPath))
				retval.Add(GetIndexedPath(yearPath), titleInstance.Year.ToString());

			var periodPath = formatProperties.GetPropertyInnerPath(gfv, PropertyEnum.Period);
			if (!String.IsNullOrEmpty(periodPath))
			{
				var period = titleInstance.ToPeriodString();
				var periodValue = formatProperties.GetValueForPropertyCode(gfv, PropertyEnum.Period, period);
				if (periodValue != period)
					retval.Add(GetIndexedPath(periodPath), periodValue);
			}

			var correctionPath = formatProperties.GetPropertyInnerPath(gfv, PropertyEnum.Correction);
			if (!String.IsNullOrEmpty(correctionPath)
			    && (titleInstance.FormModifiers & FormModifiersEnum.Corrections) != 0)
				retval.Add(GetIndexedPath(correctionPath), titleInstance.CorrectionNumber.ToString());

			return retval;
		}

		public TitleInstance ResolveTitleInstance(Stream stream)
		{
			var form = resolver.Resolve(stream);

			// The resolver has already read the stream, so it is rewound before the second read.
			// The stream must be seekable, because Seek otherwise throws NotSupportedException.
			stream.Seek(0, SeekOrigin.Begin);

			return ResolveTitleInstance(form.Id, stream);
		}

		public TitleInstance ResolveTitleInstance(int gfv, Stream stream)
		{
			// Only FS forms, and not those for which Is0409192 is true, can be read as XML here.
			if (!(classificationTrash.IsFSForm(gfv)) || classificationTrash.Is0409192(gfv))
				throw new TitleResolveException($"Not able to resolve title instance for a non-XML form format yet (gfv: {gfv}).");

			// With XmlResolver null, external resources referenced by the document are not fetched
			// during Load.
			var document = new XmlDocument { XmlResolver = null };
			try
			{
				document.Load(stream);
			}
			catch (Exception e)
			{
				throw new TitleResolveException($"Failed to load form content as XmlDocument for title instance resolving (gfv: {gfv}).", e);
			}

			return ResolveTitleInstance(gfv, document);
		}

		/// <summary>
		/// Failures while reading or parsing the properties are rethrown as TitleResolveException
		/// carrying the gfv.
		/// </summary>
		public TitleInstance ResolveTitleInstance(int gfv, XmlDocument document)
		{
			Dictionary<string, string> properties;
			try
			{
				properties = formatProperties.ReadAllProperties(gfv, document);
			}
			catch (Exception e)
			{
				throw new TitleResolveException($"Failed to read format properties from XmlDocument for title instance resolving (gfv: {gfv}).", e);
			}

			int groupId = IdHelperCore.GetGroupId(gfv);
			try
			{
				TitleDescription titleDescription = GetFormTitleDescription(gfv);

				var titleInstance = default(TitleInstance);
				// Period is read only for groups 1 and 2 and is converted through the fns-4-5-base
				// conversion set. If the conversion returns the raw value unchanged, the value is
				// treated as unknown and the method fails.
				if (properties.ContainsKey("period")
					&& !String.IsNullOrEmpty(properties["period"])
					&& (groupId == 1 || groupId == 2)) // fns-4-5
				{
					string code = formatProperties.GetCodeForPropertyValue("fns-4-5-base", PropertyEnum.Period, properties["period"]);
					if (code == properties["period"])
						throw new Exception("Failed to convert period value '" + properties["period"] + "' to internal period code.");

					PeriodsEnum period;
					PeriodModifiersEnum periodModifiers;
					int ordinal;
					PeriodParser.ParsePeriodsString(code, out period, out periodModifiers, out ordinal);

					titleInstance.Period = period;
					titleInstance.PeriodModifiers = periodModifiers;
					titleInstance.PeriodNumber = ordinal;
				}
				// A non-numeric year makes Int32.Parse throw, and the catch below wraps that.
				if (properties.ContainsKey("year") && !String.IsNullOrEmpty(properties["year"]))
					titleInstance.Year = Int32.Parse(properties["year"]);
				// Correction is read only when the form's description allows corrections. A value
				// of 0 sets nothing: 0 leaves the instance unflagged, while 2 sets the Corrections
				// flag and the number 2.
				if ((titleDescription.FormModifiers & FormModifiersEnum.Corrections) != 0
				    && properties.ContainsKey("correction")
				    && !String.IsNullOrEmpty(properties["correction"]))
				{
					var correctionNumber = Int32.Parse(properties["correction"]);
					if (correctionNumber != 0)
					{
						titleInstance.FormModifiers |= FormModifiersEnum.Corrections;
						titleInstance.CorrectionNumber = correctionNumber;
					}
				}

				return titleInstance;
			}
			catch (Exception e)
			{
				throw new TitleResolveException($"Failed to parse format properties values while title instance resolving (gfv: {gfv}).", e);
			}
		}

		public bool TryGetForPreviousPeriod(int gfv, TitleInstance currentTitleInstance, out TitleInstance previousTitleInstance)
		{
			previousTitleInstance = default(TitleInstance);
			// Denormalizing first turns a yearly instance of a quarterly form into quarter 4, so
			// stepping back lands on quarter 3 of the same year.
			currentTitleInstance = Denormalize(gfv, currentTitleInstance);

			// Instances fixed to a date have no previous period here.
			if (currentTitleInstance.Date != default(DateTime))
				return false;

			var tripleCode = currentTitleInstance.ToPeriodString();
			if (!TryGetPreviousCode(tripleCode, currentTitleInstance.Year, out var previousTripleCode, out var previousYear))
				return false;

			// The correction number resets to 0 while form modifiers carry over; the parsed period
			// is then normalized back for the form.
			previousTitleInstance = new TitleInstance
			{
				Year = previousYear,
				FormModifiers = currentTitleInstance.FormModifiers,
				CorrectionNumber = 0,
				Date = currentTitleInstance.Date
			};
			PeriodParser.ParsePeriodsString(previousTripleCode, out previousTitleInstance.Period, out previousTitleInstance.PeriodModifiers, out previousTitleInstance.PeriodNumber);
			previousTitleInstance = NormalizeTitleInstance(gfv, previousTitleInstance);

			return true;
		}

		/// <summary>
		/// Works on the format's own period values. The value is mapped to exactly one allowed
		/// triple code, stepped back, and mapped back to a value; any failed step returns false
		/// with null outputs.
		/// </summary>
		public bool TryGetForPreviousPeriod(int gfv, string currentYearStr, string currentPeriodCode, out string previousYearStr, out string previousPeriodCode)
		{
			previousYearStr = null;
			previousPeriodCode = null;

			if (!Int32.TryParse(currentYearStr, out var currentYear))
				return false;
			if (!TryGetTripleCode(gfv, currentPeriodCode, out var currentTripleCode))
				return false;

			if (!TryGetPreviousCode(currentTripleCode, currentYear, out var previousTripleCode, out var previousYear))
				return false;

			previousPeriodCode = formatProperties.GetValueForPropertyCode(gfv, PropertyEnum.Period, previousTripleCode);
			if (previousPeriodCode == null)
				return false;
			previousYearStr = previousYear.ToString();

			return true;
		}

		/// <summary>
		/// For a yearly instance, the period number becomes the last subperiod of the form's grain
		/// (2, 4 or 12). The period kind and modifiers are then taken from the form's description.
		/// </summary>
		public TitleInstance Denormalize(int gfv, TitleInstance titleInstance)
		{
			var formTitleDescription = GetFormTitleDescription(gfv);

			var result = titleInstance;

			if (titleInstance.IsYearly)
			{
				if (formTitleDescription.IsHalfyear)
					result.PeriodNumber = 2;
				else if (formTitleDescription.IsQuarterly)
					result.PeriodNumber = 4;
				else if (formTitleDescription.IsMonthly)
					result.PeriodNumber = 12;
			}

			result.Period = formTitleDescription.Period;
			result.PeriodModifiers = formTitleDescription.PeriodModifiers;

			return result;
		}

		#region PrivateMethods

		/// <summary>
		/// Applies only to groups 1 and 2, formats 4 or 5, with a period path and a period code
		/// that the format maps to a different value. That value is mapped back to a code through
		/// the binding's conversion set, or through fns-4-5-base when no binding resolves, and a
		/// differing code replaces the period fields.
		/// </summary>
		private TitleInstance BackNormalizeTitleInstance(int gfv, TitleInstance titleInstance)
		{
			var groupId = IdHelperCore.GetGroupId(gfv);
			if (groupId != 1 && groupId != 2) // fns-4-5
				return titleInstance;

			if (!(classificationTrash.IsFormat4(gfv) || classificationTrash.IsFormat5(gfv)))
				return titleInstance;

			var periodPath = formatProperties.GetPropertyInnerPath(gfv, PropertyEnum.Period);
			if (String.IsNullOrEmpty(periodPath))
				return titleInstance;

			var code = titleInstance.ToPeriodString();
			var periodValue = formatProperties.GetValueForPropertyCode(gfv, PropertyEnum.Period, code);
			if (code == periodValue)
				return titleInstance;

			// The cast requires the injected formatProperties to be a FormatProperties instance;
			// any other implementation throws InvalidCastException here.
			var resultsResolver = (FormatProperties)formatProperties;
			var resolvedBinding = resultsResolver.TryResolveBinding(gfv, resultsResolver.FormatPropertiesContainer);
			var bindingName = resolvedBinding?.ConversionsSetName ?? "fns-4-5-base";

			var formCode = formatProperties.GetCodeForPropertyValue(bindingName, PropertyEnum.Period, periodValue);
			if (formCode == code || formCode == periodValue)
				return titleInstance;

			var result = titleInstance;

			PeriodsEnum period;
			PeriodModifiersEnum periodModifiers;
			int ordinal;
			PeriodParser.ParsePeriodsString(formCode, out period, out periodModifiers, out ordinal);
			result.Period = period;
			result.PeriodModifiers = periodModifiers;
			result.PeriodNumber = ordinal;

			return result;
		}

		private string GetIndexedPath(string path)
		{
			return String.Join(
				@"/1/",
				path.TrimStart('/')
					.Replace("@", "")
					.Split('/'));
		}

		private static bool TryGetPreviousCode(string tripleCode, int year, out string previousTripleCode, out int previousYear)
		{
			previousTripleCode = null;
			previousYear = 0;

			if (!PeriodParser.TryParsePeriodsString(tripleCode, out var period, out var periodModifiers, out var periodNumber))
				return false;

			// div is the number of subperiods in a year. The checks run yearly first, and any
			// other period kind gives false.
			int div;
			if (period.IsYearly())
				div = 1;
			else if (period.IsHalfyear())
				div = 2;
			else if (period.IsQuarterly())
				div = 4;
			else if (period.IsMonthly())
				div = 12;
			else
				return false;

			var prevPeriod = period;
			// Only the lasting modifiers (Cumulative and ConsolidatedGroup) are carried into the
			// previous period; the one-off ones (reorganization, liquidation ...) are dropped.
			var prevPeriodModifiers = periodModifiers & (PeriodModifiersEnum.Cumulative | PeriodModifiersEnum.ConsolidatedGroup);
			// Steps back one subperiod with wraparound: quarter 1 gives (1+4-2)%4+1 = 4, quarter 3
			// gives 2, and a yearly number 1 gives 1.
			var prevPeriodNumber = (periodNumber + div - 2) % div + 1;

			previousTripleCode = CreateTripleCode(prevPeriod, prevPeriodModifiers, prevPeriodNumber);
			// The year drops when the current number is 1 or less. Quarter 1 therefore steps to
			// quarter 4 of the previous year, and a yearly period always moves back one year.
			previousYear = periodNumber - 1 <= 0 ? year - 1 : year;
			return true;
		}

		/// <summary>
		/// Modifiers and period are written in binary and the number in decimal: modifiers 0,
		/// period value 4 and number 2 give 0-100-2.
		/// </summary>
		private static string CreateTripleCode(PeriodsEnum period, PeriodModifiersEnum periodModifiers, int periodNumber)
		{
			var binaryPeriod = Convert.ToString((int)period, 2);
			var binaryPeriodModifiers = Convert.ToString((int)periodModifiers, 2);
			return $"{binaryPeriodModifiers}-{binaryPeriod}-{periodNumber}";
		}

		private bool TryGetTripleCode(int gfv, string periodCode, out string tripleCode)
		{
			tripleCode = null;

			// Collects every internal code the format's period value maps to; if there are none,
			// the result is false.
			var periodCodes = formatProperties.GetCodesForPropertyValue(gfv, PropertyEnum.Period, periodCode);
			if (periodCodes.Count == 0)
				return false;

			var formPeriodsStr = classification.GetForm(gfv).Properties["periods"];
			if (!EnumParser.TryParseEnum<PeriodsEnum>(formPeriodsStr, out var formPeriod, 2))
				return false;

			// A form without period-modifiers is read as 0.
			var formPeriodModifiersStr = classification.GetForm(gfv).Properties["period-modifiers"] ?? "0";
			if (!EnumParser.TryParseEnum<PeriodModifiersEnum>(formPeriodModifiersStr, out var formPeriodModifiers, 2))
				return false;

			// Only codes suited to the form's periods and modifiers count, and exactly one must
			// remain; several are treated as ambiguous and give false.
			var tripleCodes = periodCodes.Where(c => IsAllowedTripleCode(c, formPeriod, formPeriodModifiers)).ToList();
			if (tripleCodes.Count != 1)
				return false;

			tripleCode = tripleCodes.Single();
			return true;
		}

		private static bool IsAllowedTripleCode(string tripleCode, PeriodsEnum formPeriod, PeriodModifiersEnum formPeriodModifiers)
		{
			// An unparseable code is not allowed.
			return PeriodDescriptor.TryParse(tripleCode, out var periodDescriptor)
				&& periodDescriptor.IsSuitableFor(formPeriod, formPeriodModifiers);
		}
		#endregion

		private readonly IClassification classification;
		private readonly ClassificationTrash classificationTrash;
		private readonly TitleDescriptionContainer titleDescriptionContainer;
		private readonly IFormatProperties formatProperties;
		private readonly PeriodCodesHelper periodCodesHelper;
		private readonly Resolver.Resolver resolver;
		private readonly Sppfd sppfd;
	}
}
