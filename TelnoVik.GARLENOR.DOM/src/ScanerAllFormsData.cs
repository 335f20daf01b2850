/*
 * Chains a requisite scanner, whose tokens are ordered by NodesOrder, with an optional scanner
 * over the form's field elements. The field scanner sorts activities with the activity type's
 * CompareTo, keeps the first of any equal ones, and renames each through the names table. The
 * names-only constructor is marked obsolete as an error, so calls to it do not compile.
 */
using System.Collections;
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
	public class ScanerAllFormsData : CompoundScaner
	{
		public ScanerAllFormsData(NodesOrder nodesOrder, DataTokenList formsDataTokenList, XmlElement formElement, Hashtable names)
			:base(new AllformsRequisitesScanner(formsDataTokenList, nodesOrder), new ActivitiesScaner(formElement, names))
		{}

		[System.Obsolete("Параметр names здесь не нужен", true)]
		public ScanerAllFormsData(NodesOrder nodesOrder, DataTokenList formsDataTokenList, Hashtable names)
			:this(nodesOrder, formsDataTokenList)
		{}
		
		public ScanerAllFormsData(NodesOrder nodesOrder, DataTokenList formsDataTokenList)
			:base(new AllformsRequisitesScanner(formsDataTokenList, nodesOrder))
		{}

		private class ActivitiesScaner : IScaner
		{
			private readonly Hashtable names;
			private SortedList activitiesList;
			private int currentActivityIndex;

			public ActivitiesScaner(XmlElement formElement, Hashtable names)
			{
				this.names = names;
				currentActivityIndex = 0;
				CreateActivities(formElement);
			}
			
			public Token NextToken()
			{
				// Once every activity is read, EOF is returned on each further call.
				if (currentActivityIndex >= activitiesList.Count) return Token.EOF;
				var activity = (ActivityAllForms) activitiesList.GetKey(currentActivityIndex);
				currentActivityIndex++;
				return new Token(GetActivityIOName(activity), activity.Value, new InnerDataErrorSourceBuilder());
			}

			private void CreateActivities(XmlElement formElement)
			{
				activitiesList = new SortedList();
				foreach (XmlElement activityElement in formElement.SelectNodes("field"))
				{
					var activity = new ActivityAllForms(activityElement.GetAttribute("code"), activityElement.GetAttribute("value"));
					// SortedList compares keys through CompareTo, so an activity equal by that
					// comparison to an earlier one is skipped; Add would throw on it.
					if (!activitiesList.Contains(activity)) activitiesList.Add(activity, null);
				}
			}

			private string GetActivityIOName(ActivityAllForms activity)
			{
				// A Hashtable lookup of a missing key gives null, so an activity with no mapping
				// keeps its own name.
				return names[activity.Name] == null ? activity.Name : (string)names[activity.Name];
			}
		}
	}
}
