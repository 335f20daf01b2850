/*
 * Reads counts, flags, versions and file names out of a parsed PFR document's additional
 * properties, which arrive as strings. Numeric and boolean properties go through parsers that
 * return null for a missing value and throw for one that does not parse. Several methods first
 * check the form name and throw for a form they do not apply to.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;


namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
	public static class PfrBunchHelper
	{
		[NotNull]
		public static IList<string> GetAdv6AttendantFilenames([NotNull] LandaNexPfrDocument pfrDocument)
		{
			// Start bunch names come first, then correction bunch names; a missing property adds
			// nothing.
			return FindFilenamesInAdditionalProperty(pfrDocument.AdditionalProperties.StartBunchesNames)
				.Concat(FindFilenamesInAdditionalProperty(pfrDocument.AdditionalProperties.CorrectionBunchesNames))
				.ToList();
		}

		public static int? GetSzvBunchesNumber([NotNull] LandaNexPfrDocument pfrDocument)
		{
			if (IsAdv6Form(pfrDocument.FormName))
				throw new ArgumentException("Неверная форма пачки. Метод не применим для АДВ-6.");
			// Forms starting with АДВ-10 or АДВ-11 read the count, which is null when absent; any
			// other form that is not АДВ-6 gives 0.
			return IsAdv10Form(pfrDocument.FormName) || IsAdv11Form(pfrDocument.FormName)
					   ? GetIntPropertyValue(pfrDocument.AdditionalProperties.SZVBunchesNumber)
					   : 0;
		}

		public static int GetFormVersion(LandaNexPfrDocument pfrDocument)
		{
			return pfrDocument.Gfv;
		}

		public static int? GetSzv6BunchesNumber([NotNull] LandaNexPfrDocument pfrDocument)
		{
			if (!IsAdv6Form(pfrDocument.FormName))
				throw new ArgumentException("Неверная форма пачки. Метод следует вызывать только для АДВ-6.");
			var szvStartBunchesNumber = GetIntPropertyValue(pfrDocument.AdditionalProperties.StartSZVBunchesNumber);
			var szvCorrectionBunchesNumber = GetIntPropertyValue(pfrDocument.AdditionalProperties.CorrectionSZVBunchesNumber);
			// Both parts must be present. With "3" and "2" the result is 5, but a missing
			// correction count gives null rather than 3.
			if(szvStartBunchesNumber == null || szvCorrectionBunchesNumber == null)
				return null;
			return szvStartBunchesNumber + szvCorrectionBunchesNumber;
		}

		public static bool? GetIsZeroBalance([NotNull] LandaNexPfrDocument pfrDocument)
		{
			// An unrecognised form name makes the resolver throw before the zero-balance check is
			// reached.
			var pfrBunchType = pfrBunchTypeResolver.GetPfrBunchType(pfrDocument.FormName);
			if (!IsZeroBalancable(pfrBunchType))
			{
				// The message lists the short names of every enum value that carries
				// ZeroBalancable, so it follows the attribute without a separate list.
				var zeroBalancableBunchTypesFormsShortName = PfrReportDCFormKindDetector
					.GetFormsShortName(Enum.GetValues(typeof(PfrBunchType))
						.Cast<PfrBunchType>()
						.Where(pt => IsZeroBalancable(pt)));
				throw new ArgumentException("Неверная форма пачки. Метод следует вызывать только для " + zeroBalancableBunchTypesFormsShortName + ".");
			}
			return GetBoolPropertyValue(pfrDocument.AdditionalProperties.RsvIsZeroBalance);
		}

		public static bool IsZeroBalancable(PfrBunchType bunchType)
		{
			return bunchType.GetAttributeOfType<ZeroBalancable>() != null;
		}

		public static bool IsAdv6Form(string formName)
		{
			// These are prefix tests, so "АДВ-6-2" also counts as an АДВ-6 form; null or empty
			// names never match.
			return !string.IsNullOrEmpty(formName) && formName.StartsWith("АДВ-6");
		}

		public static bool IsAdv10Form(string formName)
		{
			return !string.IsNullOrEmpty(formName) && formName.StartsWith("АДВ-10");
		}

		public static bool IsAdv11Form(string formName)
		{
			return !string.IsNullOrEmpty(formName) && formName.StartsWith("АДВ-11");
		}

		private static int? GetIntPropertyValue(string additionalProperty)
		{
			if (additionalProperty == null)
				return null;
			int result;
			if (!int.TryParse(additionalProperty, out result))
				throw new ArgumentException("Значение '" + additionalProperty + "' не является числом");
			return result;
		}

		private static bool? GetBoolPropertyValue(string additionalProperty)
		{
			if (additionalProperty == null)
				return null;
			bool result;
			if (!bool.TryParse(additionalProperty, out result))
				throw new ArgumentException("Значение '" + additionalProperty + "' не является булевым значением");
			return result;
		}

		private static IEnumerable<string> FindFilenamesInAdditionalProperty(string additionalProperty)
		{
			if (additionalProperty == null || string.IsNullOrEmpty(additionalProperty))
				return new string[0];

			// For example "a.xml|b.xml" gives two names, while a value with no separator gives a
			// one-element array.
			return additionalProperty.Split(new[] {'|'}); // Символ '|' - это разделитель между именами корректирующих или начальных пачек в случае двух пачек АДВ6,
			// когда в одну из них вложены файлы с пачками СЗВ
		}

		private static readonly PfrBunchTypeResolver pfrBunchTypeResolver = new PfrBunchTypeResolver();
	}
}
