/*
 * Chains three scanners: five fixed file requisites, a sender-info scanner from the factory, and
 * activities. The activity scanner reads the lexemes of schema nodes under "Содержание_отчета" and
 * keys them by their integer value. It sorts the form's fields and groups consecutive ones on the
 * same row. For each row it emits one token of comma-joined typed values, provided any value is
 * non-empty and non-zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
	using Storage.Schema;

	public class ScanerStatisticsData : CompoundScaner
	{
		public ScanerStatisticsData(XmlElement formElement, IScanerStatisticsFactory scanerFactory)
			:base(new FileRequisitiesScaner(formElement), scanerFactory.CreateSenderInfoScaner(formElement), new ActivitiesScaner(formElement, scanerFactory))
		{ }

		private class FileRequisitiesScaner : DataScaner
		{
			public FileRequisitiesScaner(XmlElement formElement)
			{
				var names = new[]{"DateBegin", "DateEnd", "BatchNumber", "CodePartPresenceAttribute", "ReportsCount"};
				// Always adds these five tokens in this order, whatever the form contains.
				foreach (var name in names) tokens.Add(new Token(name, GetRequisite(formElement, name), new InnerDataErrorSourceBuilder()));
			}
		}

		private class ActivitiesScaner : DataScaner
		{
			/// <summary>
			/// Fixes "." as the decimal separator, so the zero check does not depend on the current
			/// culture.
			/// </summary>
			private readonly IFormatProvider decimalFormatInfo = new NumberFormatInfo {NumberDecimalSeparator = "."};
			private readonly Hashtable activityTokenNames = new Hashtable();
			public ActivitiesScaner(XmlElement formElement, IScanerStatisticsFactory scanerFactory)
			{
				var schemaFactory = scanerFactory.SchemaFactory;

				var schema = schemaFactory.CreateSchemaTree();
				var types = schemaFactory.CreateTypesBase();
				var schemaTreeRootNode = schema.RootNode;
				var schemaTreeContentNode = schemaTreeRootNode.GetSingleNode("//node[@name='Содержание_отчета']");
				var activityNodes = schemaTreeContentNode.GetNodeList(".//node[io/@lexeme]");
				
				var typeResolver = scanerFactory.CreateTypeResolver(activityNodes, types);
				foreach (var activityTreeNode in activityNodes)
				{
					var tokenName = activityTreeNode.GetSingleNode("io").GetAttribute("lexeme");
					// Convert.ToInt32 throws on a non-numeric lexeme, and Add throws when two
					// lexemes give the same number, such as "007" and "7".
					var code = Convert.ToInt32(tokenName);
					activityTokenNames.Add(code, tokenName);
				}

				var sortedActivities = new SortedList();
				foreach (XmlElement activityElement in formElement.SelectNodes("field"))
				{
					var key = new ActivityStatistics(activityElement.GetAttribute("code"), activityElement.GetAttribute("value"));
					// Unlike the all-forms scanner, duplicates are not filtered here, so Add
					// throws on two fields that compare equal.
					sortedActivities.Add(key, null);
				}

				var valuesBuffer = new List<string>();
				// This starting value has no real row. If the first activity is on another row,
				// the flush below gets an empty buffer, and AddToken adds nothing for it.
				var prevActivity = new ActivityStatistics("П000000000000/0/0", "");
				foreach (ActivityStatistics activity in sortedActivities.Keys)
				{
					var sameRow = prevActivity.IsSameRow(activity);
					if (!sameRow)
					{
						AddToken(prevActivity, valuesBuffer);
						valuesBuffer = new List<string>();
					}

					// The resolver is told whether the value continues the current row.
					var typedValue = typeResolver.GetTypedValue(activity, sameRow);
					valuesBuffer.Add(typedValue);
					prevActivity = activity;
				}
				// Flushes the last row, which the loop never closes itself.
				AddToken(prevActivity, valuesBuffer);
			}

			private void AddToken(ActivityStatistics activityStatistics, IEnumerable<string> values)
			{
				var valuesList = values as IList<string> ?? values.ToList();
				
				//Всем показателям (но не характеризующим) задается значение пусто, 
				//а затем, если такие показатели имелись в файле, то значения восстанавливаются из временного файла (ВФ)
				//поэтому наиболее выгодно добавлять все значения кроме 0, пустых и служебных символов ""
				var needToAdd = valuesList.Where(v => v != "" && v != "\"\"" && v != "''")
					.Any(v =>
							{
								decimal d;
								return !decimal.TryParse(v, NumberStyles.Number, decimalFormatInfo, out d) || d != decimal.Zero;
							});
				if (needToAdd)
					tokens.Add(new Token((string) activityTokenNames[activityStatistics.RowName], string.Join(",", valuesList.ToArray()), new InnerDataErrorSourceBuilder()));
			}
		}
	}
}
