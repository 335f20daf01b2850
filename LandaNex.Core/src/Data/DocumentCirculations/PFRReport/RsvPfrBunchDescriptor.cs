/*
 * An RSV bunch descriptor that, on construction, checks the bunch type, records whether the form
 * is РСВ-2 and parses an optional correction type from the document's additional properties.
 */
using System;
using System.Linq;


using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;


namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
	public class RsvPfrBunchDescriptor : PfrBunchDescriptorWithBalance, IRsvPfrBunchDescriptor
	{
		public RsvPfrBunchDescriptor([NotNull] LandaNexPfrDocument pfrDocument)
			: base(pfrDocument)
		{
			// The base constructor has already run, so PfrBunchType and FormName are readable
			// here; only Rsv1 and Rsv2 pass this check.
			if (!PfrBunchTypeSets.RsvFamily.Contains(PfrBunchType))
				throw new ArgumentException("Неверный тип пачки для данного конструктора.", nameof(PfrBunchType));
			IsRsv2 = FormName.ToLower().StartsWith("рсв-2");
			Rsv1CorrectionType = GetRsv1CorrectionTypeFor(pfrDocument);
		}
		public bool IsRsv2 { get; private set; }

		public int? Rsv1CorrectionType { get; private set; }

		private int? GetRsv1CorrectionTypeFor(LandaNexPfrDocument pfrDocument)
		{
			var property = pfrDocument.AdditionalProperties.Rsv1CorrectionType;
			// A missing value gives null and "2" gives 2, while any non-integer text throws.
			if (property == null)
				return null;
			int result;
			if (int.TryParse(property, out result))
				return result;
			throw new ArgumentException("Значение Rsv1CorrectionType задано некорректно: '" + property + "'");
		}
	}
}
