/*
 * Collects NDFL-2 properties: the payer as a legal entity or an individual tax agent, signer data
 * and the document date, and then the base class's properties. ReadComplexProperties counts
 * Документ elements and reads the signer's FIO through XPath, rewinding the stream before each
 * pass.
 */
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.DataLoad;
using Kontur.FormsClassification.Core;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
	public class Ndfl2PropertiesCollector : F5SmallComplexPropertiesCollector
	{
		public Ndfl2PropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot) : base(gfv, classificationSnapshot)
		{
		}

		protected override void Collect(XmlRequisiteReaderLegacy reader)
		{
			string inn;
			// The legal-entity INN wins; without either INN, both nulls and a null name still go
			// to AddPayerProperties.
			if ((inn = reader.Read("СвЮЛ@ИННЮЛ")) != null)
				AddUlPayerProperties(inn, reader.Read("СвЮЛ@КПП"), reader.Read("СвНАЮЛ@НаимОрг"));
			else if ((inn = reader.Read("СвФЛ@ИННФЛ")) != null)
				AddFlPayerProperties(inn, reader.ReadFio("СвНАФЛ/ФИО", " "));
			else
				AddPayerProperties(reader.Read("СвЮЛ@ИННЮЛ"), reader.Read("СвФЛ@ИННФЛ"), reader.Read("СвЮЛ@КПП"), null);

			AddProperty("prPodp", reader.Read("Подписант@ПрПодп"));
			AddProperty("naimOrgUpPred", reader.Read("СвПред@НаимОрг"));
			AddProperty("BossName", reader.ReadFio("Подписант/ФИО", " ") ?? reader.ReadFio("СвНАФЛ/ФИО", " "));

			AddProperty("fileCreationDate", reader.Read("Документ@ДатаДок"));

			// Runs after this class's properties are added.
			base.Collect(reader);
		}

		protected override void ReadComplexProperties(Stream file)
		{
			file.Seek(0, SeekOrigin.Begin);
			AddProperty("RecordCount", GetDocCount(file).ToString());

			file.Seek(0, SeekOrigin.Begin);
			XDocument root = XDocument.Load(XmlReader.Create(file));

			AddProperty("fioPodp", GetFio(root.XPathSelectElement("/Файл/Документ/Подписант/ФИО")));
		}

		/// <summary>
		/// Counts the first Документ element and its following siblings; a file with three sibling
		/// Документ elements gives 3.
		/// </summary>
		private int GetDocCount(Stream file)
		{
			try
			{
				// Starts at 1 because ReadToFollowing has already positioned the reader on the
				// first element.
				int count = 1;
				using (XmlReader reader = XmlReader.Create(file))
				{
					if (!reader.ReadToFollowing("Документ"))
						return 0;
					while (reader.ReadToNextSibling("Документ"))
						count++;
					return count;
				}
			}
			catch (XmlException)
			{
				// Malformed XML is reported as zero records rather than raising an error.
				return 0;
			}
		}
	}
}
