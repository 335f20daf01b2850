/*
 * Handles the АЛКО report properties. ParseIdFile reads the ИдПол part from the report file name.
 * BuildPeriodDescription and InitPeriods turn the year and a period code ("03", "06", "09" or
 * "12") into text and a date range that starts on 1 January. GetFormatCode reads the form's "КФО"
 * property. These methods override the FnsHelper versions. The class keeps its own reference to
 * the snapshot it also passes to the base constructor.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

using Kontur.FormsClassification;
using Kontur.FormsClassification.Core;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers
{
	internal class AlcHelper : FnsHelper
	{
	    private readonly IClassificationSnapshot classificationSnapshot;

	    public AlcHelper(IClassificationSnapshot classificationSnapshot) : base(classificationSnapshot)
        {
	        this.classificationSnapshot = classificationSnapshot;
	    }

	    /// <summary>
		/// АЛКО. Разборка имени файла отчёта. 
		/// </summary>
		/// <param name="idFile">Имя файла отчёта, может быть null</param>
		/// <param name="idPol">ИдПол или null</param>
		/// <param name="correctFileName">имя файла с корректным расширением для декларации</param>
		public static void ParseIdFile(string idFile, out string idPol, out string correctFileName)
	    {
            correctFileName = null;
            idPol = null;
            if (idFile == null)
            {
                return;
            }

            // The pattern is not anchored, so it can match anywhere in the name. ИдПол is two
            // digits followed by any three characters, and the sender id must have 19 or 12
            // digits.
            Match m = Regex.Match(idFile, @"[^_]+_[^_]+_(?<ИдПол>\d{2}.{3})_(?<senderId>\d{19}|\d{12})_(\d{8})_(.{1,36})");
            if (m.Success)
            {
                correctFileName = idFile + ".xml";
                idPol = m.Groups["ИдПол"].Value;
            }

	    }

		public override string BuildPeriodDescription(string годПериодОтч, string периодОтч)
		{
			var builder = new StringBuilder();
	        if (периодОтч != null)
	            switch (периодОтч)
	            {
	                // Only these codes add text, and "12" adds nothing. ("2020", "06") gives
	                // "полугодие, год 2020", ("2020", "12") gives "год 2020", and any other code
	                // is ignored.
	                case "03":
	                    builder.AppendFormat("первый квартал, ");
	                    break;

	                case "06":
	                    builder.AppendFormat("полугодие, ");
	                    break;

	                case "09":
	                    builder.AppendFormat("9 месяцев, ");
	                    break;

	                case "12":
	                    break;
	            }

		    if (годПериодОтч != null)
				builder.AppendFormat("год {0}", годПериодОтч);

			return builder.ToString();
		}

		public override void InitPeriods(string годПериодОтч, string периодОтч, out DateTime begin, out DateTime end, out int periodCode)
		{
			end = begin = DateTime.MinValue;
			periodCode = UnknownPeriodCode;

		    int intГод;
			// If the year is missing, not a number, or outside 0..9999, both dates stay at
			// DateTime.MinValue and the code stays unknown.
			if (!Int32.TryParse(годПериодОтч, out intГод) || intГод>9999  || intГод<0) return;
			begin = end = new DateTime(intГод, 1, 1);

			if (!String.IsNullOrEmpty(периодОтч))
			{
				// Each case ends the range on the last day of its month. ("2021", "09") gives 1
				// Jan 2021 to 30 Sep 2021 with Q3PeriodCode. An unlisted code keeps begin = end =
				// 1 January and the unknown code.
				switch (периодОтч)
				{
					case "03":
						end = begin.AddMonths(3).AddDays(-1);
						periodCode = Q1PeriodCode;
						break;
					case "06":
						end = begin.AddMonths(6).AddDays(-1);
						periodCode = Q2PeriodCode;
						break;
					case "09":
						end = begin.AddMonths(9).AddDays(-1);
						periodCode = Q3PeriodCode;
						break;
					case "12":
						end = begin.AddYears(1).AddDays(-1);
						periodCode = Q4PeriodCode;
						break;
				}
			}
			else
			{
				// A null or empty period means the whole year.
				end = begin.AddYears(1).AddDays(-1);
				periodCode = Q4PeriodCode;
			}
		}

	    public override string GetFormatCode(int gfv)
	    {
	        IClassification form = this.classificationSnapshot.Classification;
	        return form.GetForm(gfv).Properties["КФО"];
	    }
	}
}
