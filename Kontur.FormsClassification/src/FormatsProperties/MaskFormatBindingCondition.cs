/*
 * Tests one value against a mask. The value is the gfv number when the mask parameter is "id", and
 * otherwise the attribute named by mask-param. A mask with none of the listed special characters
 * is compared as a plain string. Any other mask compiles into a regex that must match the whole
 * value.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;

namespace Kontur.FormsClassification.FormatsProperties
{
	public class MaskFormatBindingCondition : FormatBindingCondition
	{
		private static readonly char[] regexSpecials = {'\\', '[', ']', '{', '}', '*', '?', '(', ')', '|', '.'};

		public MaskFormatBindingCondition(XmlElement element) : base(element)
		{
		}

		public MaskFormatBindingCondition(string maskParam, string maskRegexp, bool not) : base(not)
		{
			Init(maskParam, maskRegexp);
		}

		public string MaskParam { get; private set; }
		public string MaskValue { get; private set; }
		public Regex MaskRegexp { get; private set; }

		protected override void Init(XmlElement element)
		{
			base.Init(element);
			Init(element.GetAttribute("mask-param"), element.GetAttribute("mask-regexp"));
		}

		private void Init(string maskParam, string maskRegexp)
		{
			MaskParam = maskParam;
			// Example: "1151001" is compared exactly, while "115.*" becomes ^(?:115.*)$. '+', '^'
			// and '$' are not in the list, so a mask such as "ab+" is compared literally.
			if (maskRegexp.IndexOfAny(regexSpecials) < 0)
				MaskValue = maskRegexp;
			else
				MaskRegexp = new Regex("^(?:" + maskRegexp + ")$", RegexOptions.Compiled);
		}

		public override bool Match(Attributes attributes, int gfv)
		{
			var value = MaskParam == "id" ? gfv.ToString(CultureInfo.InvariantCulture) : attributes.FindValue(MaskParam);
			// A missing or empty value fails even when Not is set.
			if (string.IsNullOrEmpty(value))
				return false;
			if (MaskValue != null)
				return Not ? MaskValue != value : MaskValue == value;
			return Not ? !MaskRegexp.IsMatch(value) : MaskRegexp.IsMatch(value);
		}
	}
}
