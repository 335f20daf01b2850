/*
 * Collects properties of a warrant document: simple values through the requisite reader in
 * Collect, and attribute values, power flags and composed names, addresses and identity documents
 * by XPath over the whole file. GetProperties runs the XPath pass first, then hands the stream to
 * the base class. The XPath pass stores each listed attribute under its own full path as key, and
 * later steps of the same pass read those keys back from properties to build composite values.
 */
using Kontur.FormsClassification.Core;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.DataLoad;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
	public class WarrantPropertiesCollector : F5SmallComplexPropertiesCollector
	{
		/// <summary>
		/// Attribute paths of the represented person; each becomes a property keyed by the path
		/// itself, and ReadComplexProperties looks several of them up by these exact strings, so a
		/// path changed here must be changed there too.
		/// </summary>
		private static readonly System.Collections.Generic.IList<string> paths = new[]
		{
			"/Файл/Документ/СвУпПред/СвПред/СведФизЛ/ФИО/@Фамилия",
			"/Файл/Документ/СвУпПред/СвПред/СведФизЛ/ФИО/@Имя",
			"/Файл/Документ/СвУпПред/СвПред/СведФизЛ/ФИО/@Отчество",
			"/Файл/Документ/СвУпПред/СвПред/СведФизЛ/@ИННФЛ",
			"/Файл/Документ/СвУпПред/СвПред/СведФизЛ/@Гражданство",
			"/Файл/Документ/СвУпПред/СвПред/СведФизЛ/@ДатаРожд",
			"/Файл/Документ/СвУпПред/СвПред/СведФизЛ/АдрРФ/@Индекс",
			"/Файл/Документ/СвУпПред/СвПред/СведФизЛ/АдрРФ/@КодРегион",
			"/Файл/Документ/СвУпПред/СвПред/СведФизЛ/АдрРФ/@Город",
			"/Файл/Документ/СвУпПред/СвПред/СведФизЛ/АдрРФ/@Район",
			"/Файл/Документ/СвУпПред/СвПред/СведФизЛ/АдрРФ/@НаселПункт",
			"/Файл/Документ/СвУпПред/СвПред/СведФизЛ/АдрРФ/@Улица",
			"/Файл/Документ/СвУпПред/СвПред/СведФизЛ/АдрРФ/@Дом",
			"/Файл/Документ/СвУпПред/СвПред/СведФизЛ/АдрРФ/@Корпус",
			"/Файл/Документ/СвУпПред/СвПред/СведФизЛ/АдрРФ/@Кварт",
			"/Файл/Документ/СвУпПред/СвПред/СведФизЛ/УдЛичн/@КодВидДок",
			"/Файл/Документ/СвУпПред/СвПред/СведФизЛ/УдЛичн/@ВыдДок",
			"/Файл/Документ/СвУпПред/СвПред/СведФизЛ/УдЛичн/@ДатаДок",
			"/Файл/Документ/СвУпПред/СвПред/СведФизЛ/УдЛичн/@СерНомДок",
		};

		public WarrantPropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot) : base(gfv, classificationSnapshot)
		{
		}

		protected override void Collect(XmlRequisiteReaderLegacy reader)
		{
			base.Collect(reader);
			AddProperty("beginDate", reader.Read("УчСвДов@ДатаНач"));
			AddProperty("endDate", reader.Read("УчСвДов@ДатаОкон"));
			// The INN comes from the legal-entity element when present and from the individual's
			// element otherwise; the address below falls back in the same order.
			AddProperty("svPredstInn", reader.Read("НПЮЛ@ИННЮЛ") ?? reader.Read("НПФЛ@ИННФЛ"));
			AddProperty("naimOrgUpPred", reader.Read("СвОрг@НаимОрг"));
			AddProperty("svPredstOgrn", reader.Read("НПЮЛ@ОГРН"));
			AddProperty("svPredstOgrnIp", reader.Read("НПФЛ@ОГРНИП"));
			AddProperty("svPredstAdrRf", ReadAddress("НПЮЛ/АдрРФ", reader) ?? ReadAddress("НПФЛ/АдрРФ", reader));
			AddProperty("svRukOrgInn", reader.Read("СвРукОрг@ИННФЛ"));
			AddProperty("svPredSvFlInn", reader.Read("СведФизЛ@ИННФЛ"));
			AddProperty("svPredstGrazhd", reader.Read("НПФЛ@Гражданство"));
			AddProperty("svPredstDataRozhd", reader.Read("НПФЛ@ДатаРожд"));
			AddProperty("svPredstUdLichnDataDok", reader.Read("НПФЛ/УдЛичн@ДатаДок"));
			AddProperty("svPredstUdLichnVydDoc", reader.Read("НПФЛ/УдЛичн@ВыдДок"));
			AddProperty("svPredstUdLichnKodVydDoc", reader.Read("НПФЛ/УдЛичн@КодВыдДок"));
			AddProperty("svPredSvFlUdLichnKodVydDoc", reader.Read("СведФизЛ/УдЛичн@КодВыдДок"));
			AddProperty("svPredSvFlDataRozhd", reader.Read("СвПред/СведФизЛ@ДатаРожд"));
		}

		public override NameValueCollection GetProperties(Stream file)
		{
			// Runs before the base call, so these properties are already added when the base class
			// processes the same stream.
			ReadComplexProperties(file);
			return base.GetProperties(file);
		}

		protected override void ReadComplexProperties(Stream file)
		{
			// The stream is rewound because it may already have been read; loading must start from
			// the first byte.
			file.Seek(0, SeekOrigin.Begin);
			var doc = XDocument.Load(XmlReader.Create(file));
			foreach (var path in paths)
			{
				// For these attribute paths the result is a sequence of attributes; the first
				// match is stored, or null when nothing matches or the result is not a sequence.
				var result = doc.XPathEvaluate(path) as System.Collections.IEnumerable;
				var attr = result?.Cast<XAttribute>().FirstOrDefault();
				AddProperty(path, attr?.Value);
			}

			// Each non-empty ПрОблПолн element becomes a flag property named after its value, for
			// example value "2" gives ПрОблПолн2 = 1; empty elements are skipped.
			var lst = doc.XPathSelectElements("/Файл/Документ/СвУпПред/ПрОблПолн")
				.Where(prOblPoln => !string.IsNullOrEmpty(prOblPoln.Value))
				.Select(prOblPoln => "ПрОблПолн" + prOblPoln.Value);
			foreach (var item in lst)
			{
				AddProperty(item, "1");
			}

			AddProperty("upPredFio", GetFio(doc.XPathSelectElement("/Файл/Документ/СвУпПред/СвПред/СведФизЛ/ФИО")));
			AddProperty("svPredstFio", GetFio(doc.XPathSelectElement("/Файл/Документ/СвПредст/НПФЛ/ФИО")));
			AddProperty("svPredstRukFio", GetFio(doc.XPathSelectElement("/Файл/Документ/СвПредст/НПЮЛ/СвРукОрг/ФИО")));
			// These lookups rely on the loop above having stored the attribute values under their
			// paths, so this step must stay after it.
			AddProperty("svPredSvFlAdrRf", GetAddress(
				properties["/Файл/Документ/СвУпПред/СвПред/СведФизЛ/АдрРФ/@КодРегион"],
				properties["/Файл/Документ/СвУпПред/СвПред/СведФизЛ/АдрРФ/@Индекс"],
				properties["/Файл/Документ/СвУпПред/СвПред/СведФизЛ/АдрРФ/@Район"],
				properties["/Файл/Документ/СвУпПред/СвПред/СведФизЛ/АдрРФ/@Город"],
				properties["/Файл/Документ/СвУпПред/СвПред/СведФизЛ/АдрРФ/@НаселПункт"],
				properties["/Файл/Документ/СвУпПред/СвПред/СведФизЛ/АдрРФ/@Улица"],
				properties["/Файл/Документ/СвУпПред/СвПред/СведФизЛ/АдрРФ/@Дом"],
				properties["/Файл/Документ/СвУпПред/СвПред/СведФизЛ/АдрРФ/@Корпус"],
				properties["/Файл/Документ/СвУпПред/СвПред/СведФизЛ/АдрРФ/@Кварт"]
			));
			AddProperty("svPredSvFlUdLichn", GetUdLichn(
				properties["/Файл/Документ/СвУпПред/СвПред/СведФизЛ/УдЛичн/@КодВидДок"],
				properties["/Файл/Документ/СвУпПред/СвПред/СведФизЛ/УдЛичн/@СерНомДок"]
			));
			// Unlike the represented person's, the individual representative's identity document
			// is read straight from its element rather than from stored properties.
			AddProperty("svPredstUdLichn", ReadUdLichn(doc.XPathSelectElement("/Файл/Документ/СвПредст/НПФЛ/УдЛичн")));
			AddProperty("svPredSvFlUdLichnDataDok", properties["/Файл/Документ/СвУпПред/СвПред/СведФизЛ/УдЛичн/@ДатаДок"]);
			AddProperty("svPredSvFlUdLichnVydDok", properties["/Файл/Документ/СвУпПред/СвПред/СведФизЛ/УдЛичн/@ВыдДок"]);
		}
	}
}
