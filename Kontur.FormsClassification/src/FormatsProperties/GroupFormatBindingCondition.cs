/*
 * Combines child conditions with AND or OR, and can negate the result. When read from XML, each
 * child element becomes a condition through Create, and OR is chosen only when the or attribute is
 * exactly "true".
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Kontur.FormsClassification.FormatsProperties
{
	public class GroupFormatBindingCondition : FormatBindingCondition
	{
		public GroupFormatBindingCondition(XmlElement element) : base(element)
		{
		}

		public GroupFormatBindingCondition(bool or, List<FormatBindingCondition> conditions, bool not) : base(not)
		{
			Init(or, conditions);
		}

		public bool Or { get; private set; }
		public List<FormatBindingCondition> Conditions { get; private set; }

		protected override void Init(XmlElement element)
		{
			base.Init(element);
			var conds = new List<FormatBindingCondition>();
			// The "*" XPath selects only element children, so text and comments are skipped.
			foreach (XmlElement child in element.SelectNodes("*") ?? throw new Exception("Invalid XML"))
				conds.Add(Create(child));
			Init(element.GetAttribute("or") == "true", conds);
		}

		private void Init(bool or, List<FormatBindingCondition> conditions)
		{
			Or = or;
			Conditions = conditions ?? new List<FormatBindingCondition>();
		}

		public override bool Match(Attributes attributes, int gfv)
		{
			// With no conditions, AND gives true and OR gives false, before any negation. Example:
			// OR over [false, true, c] stops at true, so c is never evaluated.
			var result = !Or;
			foreach (var cond in Conditions)
			{
				result = cond.Match(attributes, gfv);
				if (Or)
				{
					if (result)
						break;
				}
				else
				{
					if (!result)
						break;
				}
			}

			// Not is applied once, to the combined result.
			return Not ? !result : result;
		}
	}
}
