/*
 * Produces one token stream for a form element by combining two scanners: fixed requisite tokens
 * read from the element, and one token per distinct activity taken from its field children. The
 * names table renames activity tokens, and activities without an entry keep their own name.
 */
using System.Collections;
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
	public class ScanerStatisticsData66 : CompoundScaner
	{
		public ScanerStatisticsData66(XmlElement formElement, Hashtable names)
			: base(
				new FileRequisitiesScaner(formElement),
				new ActivitiesScaner(formElement, names)
				)
		{
		}

		private class FileRequisitiesScaner : DataScaner
		{
			public FileRequisitiesScaner(XmlElement formElement)
			{
				// Each name becomes one token whose value GetRequisite reads from the form
				// element, in this array order.
				string[] fileRequisitiesTokenNames = {"ИдПол", "Год", "Период", "ТипАктуализации", "ОКПО", "ОКЕИ",
				                                      "ОКВЭД", "ОКФС", "ОКОПФ", "ОКАТО", "ИНН", "ОКОГУ"};
				foreach (string requisiteName in fileRequisitiesTokenNames)
					tokens.Add(new Token(requisiteName, GetRequisite(formElement, requisiteName), new InnerDataErrorSourceBuilder()));
			}
		}

		private class ActivitiesScaner : IScaner
		{
			public ActivitiesScaner(XmlElement formElement, Hashtable names)
			{
				this.names = names;
				activitiesList = new SortedList();
				foreach (XmlElement fieldElement in formElement.SelectNodes("field"))
				{
					ActivityAllForms activity = new ActivityAllForms(fieldElement.GetAttribute("code"), fieldElement.GetAttribute("value"));
					// Duplicates are decided by the SortedList key comparison on ActivityAllForms,
					// so a repeated activity keeps only its first occurrence and tokens come out
					// in sorted order rather than document order.
					if (!activitiesList.Contains(activity))
						activitiesList.Add(activity, null);
				}
			}

			public Token NextToken()
			{
				if (activitiesIndex < activitiesList.Count)
				{
					ActivityAllForms activity = (ActivityAllForms) activitiesList.GetKey(activitiesIndex);
					string tokenName = activity.Name;
					// Hashtable returns null for a missing key, so unmapped names fall through
					// unchanged.
					string resolvedTokenName = (string) names[tokenName];
					if (null != resolvedTokenName)
						tokenName = resolvedTokenName;
					++activitiesIndex;
					return new Token(tokenName, activity.Value, new InnerDataErrorSourceBuilder());
				}
				return Token.EOF;
			}

			private readonly Hashtable names;
			private readonly SortedList activitiesList;
			private int activitiesIndex;
		}
	}
}
