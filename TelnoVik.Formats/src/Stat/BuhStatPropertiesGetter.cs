/*
 * Reads accounting-statement XML on behalf of a stat form. The base FNS format-5 machinery parses
 * the content under the accounting form id, while the stat form id is kept for the period read and
 * the Gfv property. The result is exposed through the stat-getter interface, with the OKUD and
 * identifier fields always null.
 */
using System.Collections.Generic;
using System.IO;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.FormatsProperties;
using TelnoVik.Formats.Fns.PropertiesGetters;
using TelnoVik.Formats.Fns.ReportingPeriodReaders;

namespace TelnoVik.Formats.Stat
{
	public class BuhStatPropertiesGetter : PropertiesGetterF5, IStatPropertiesGetter
	{
		private readonly int statGfv;

		/// <summary>
		/// The base is built with buhGfv and its own period reader, so reader,
		/// reportingPeriodReader and idFile all reflect the accounting form.
		/// </summary>
		public BuhStatPropertiesGetter(IClassificationProvider classificationProvider, int gfv, int buhGfv, Stream content)
			: base(classificationProvider, content, buhGfv, new ReportingPeriodReaderF5(buhGfv))
		{
			statGfv = gfv;
			// The period is read after base construction, under the stat gfv rather than the
			// accounting one.
			Period = reportingPeriodReader.Read(reader, classificationProvider.Snapshot, gfv);
		}

		public int PeriodCode { get { return reportingPeriodReader.ReportingPeriodCode; } }
		public string PeriodCodeString { get { return reportingPeriodReader.ReportingPeriodCode.ToString(); } }
		public DatePeriod Period { get; private set; }
		public string PeriodDescription { get { return BuildPeriodDescription(reportingPeriodReader.ReportingYear.ToString(), reportingPeriodReader.ReportingPeriodCode.ToString()); } }
		public string Okpo { get { return reader.Read("СвНП@ОКПО"); } }
		public string Okud { get { return null; } }
		public string Idf { get { return null; } }
		public string Idp { get { return null; } }
		public StatDocumentType ReportType { get { return StatDocumentType.Report; } }
		public string FileName { get { return idFile + ".xml"; } }

		/// <summary>
		/// Reports the stat form id as Gfv, not the accounting id used to parse the content.
		/// </summary>
		protected override HashSet<PropEntry> GetAdditionalProperties()
		{
			var result = new HashSet<PropEntry>
				{
					new PropEntry("Gfv", statGfv.ToString("d")),
					new PropEntry("ReportingYear", reportingPeriodReader.ReportingYear.ToString()),
				};
			return result;
		}

		private string BuildPeriodDescription(string year, string period)
		{
			IDescriptionPeriodHelper periodHelper = classificationProvider.Snapshot.DescriptionPeriodHelper;
			int intYear;
			// A year that fails to parse leaves intYear at 0, and the description is requested for
			// year 0.
			int.TryParse(year, out intYear);
			return periodHelper.GetPeriodDescription(gfv, intYear, period);
		}
	}
}
