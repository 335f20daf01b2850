/*
 * Builds the property set for an ION information-service request from its XML requisites: the
 * reporting period, the payer's INN and KPP, the request code and its names, the response format,
 * the parts of the file identifier, and the sender and signer data. Collect reads each value
 * through the legacy requisite reader and stores it with AddProperty. Two static tables and a
 * switch turn numeric codes into text. A liquidation flag comes from the period code. Some steps
 * read values back from the shared properties collection, so the order of the AddProperty calls
 * matters.
 */
using System.Collections.Generic;
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.DataLoad;
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers;
using Kontur.FormsClassification;
using Kontur.FormsClassification.Core;
using FormatsProperties = Kontur.FormsClassification.FormatsProperties;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
	public class IonPropertiesCollector : BasePropertiesCollector
	{
		/// <summary>
		/// Maps КодЗапр values "1" to "5" to service descriptions for GetServiceDescription;
		/// GetFormNameByCode keeps its own switch, whose text for code "5" is shorter.
		/// </summary>
		private static readonly Dictionary<string, string> requestDescription = new Dictionary<string, string>
			{
				{"1", "Справка о состоянии расчетов по налогам, сборам, пеням и штрафам"},
				{"2", "Выписка операций по расчетам с бюджетом"},
				{"3", "Перечень налоговых деклараций (расчетов) и бухгалтерской отчетности"},
				{"4", "Акт сверки расчетов по налогам, сборам, пеням и штрафам"},
				{"5", "Справка об исполнении налогоплательщиком (плательщиком сборов, налоговым агентом) обязанности по уплате налогов, сборов, пеней, штрафов"},
			};

		/// <summary>
		/// Maps ФормОтв codes to format names, for example "2" gives "XML".
		/// </summary>
		private static readonly Dictionary<string, string> responseFormat = new Dictionary<string, string>
			{
				{"1", "RTF"},
				{"2", "XML"},
				{"3", "XLS"},
				{"4", "PDF"},
			};

		public IonPropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot) : base(gfv, classificationSnapshot)
		{
		}

		protected override void Collect(XmlRequisiteReaderLegacy reader)
		{
			// The period bounds are stored as DateTime tick counts written as strings.
			var datePeriod = ReportingPeriodReaderIon.Read(reader);
			AddProperty("AccountingPeriodBegin", datePeriod.Begin.Ticks.ToString());
			AddProperty("AccountingPeriodEnd", datePeriod.End.Ticks.ToString());
			string idPol = reader.Read("ЗапрИнфУсл@ИФНС") ?? "";
			string accountYear = reader.Read("Год");
			string requestCode = reader.Read("ЗапрИнфУсл@КодЗапр");
			AddProperty("IDPol", idPol);
			// The legal-entity INN is tried first, then the individual's INN; if neither is
			// present, the empty string is stored.
			AddProperty("INN", reader.Read("НПЮЛ@ИННЮЛ") ?? reader.Read("НПФЛ@ИННФЛ") ?? "");
			AddProperty("KPP", reader.Read("НПЮЛ@КПП") ?? "");
			AddProperty("AccountingYear", accountYear);
			AddProperty("TypeInf", "ЗАПРОСИНФУСЛ");
			AddProperty("КодЗапр", requestCode);

			// Drops any FormName collected earlier, so the name stored is the one derived from
			// КодЗапр.
			properties.Remove("FormName");
			AddProperty("FormName", GetFormNameByCode(requestCode));

			// AccountDescription is added only when Год is present and non-empty.
			if (!string.IsNullOrEmpty(accountYear))
				AddProperty("AccountDescription", "ИОН запрос за " + accountYear + " год");

			// Adds IDPol a second time, this time taken from the file identifier and not from the
			// ИФНС attribute.
			ParseIdFile(reader);

			string requestId = reader.Read("ЗапрИнфУсл@КодЗапр");
			AddProperty("CreateDate", reader.Read("Документ@ДатаДок"));
			AddProperty("ServiceId", requestId);

			string responseFormatKey = reader.Read("ЗапрИнфУсл@ФормОтв");
			AddProperty("ResponseFormat", GetResponseFormat(responseFormatKey));
			AddProperty("ServiceDescription", GetServiceDescription(requestId));

			AddProperty("SenderName", reader.Read("СвОтпр/СвОтпрЮЛ@НаимОрг") ?? reader.ReadFio("СвОтпрФЛ/ФИО", " "));
			AddProperty("SenderInnInside", reader.Read("СвОтпр/СвОтпрЮЛ@ИННЮЛ") ?? reader.Read("СвОтпрФЛ@ИННФЛ"));
			AddProperty("SenderKppInside", reader.Read("СвОтпр/СвОтпрЮЛ@КПП"));

			// FormWithRepresentative is added only when the classification accepts the signer
			// attribute; otherwise the property is left out rather than set to "false".
			if (classificationSnapshot.ClassificationTrash.FormWithRepresentative(gfv,
				reader.Read("Подписант@ПрПодп")))
				AddProperty("FormWithRepresentative", "true");

			AddProperty("fioPodp", reader.ReadFio("Подписант/ФИО", " "));
			AddProperty("prPodp", reader.Read("Подписант@ПрПодп"));
			AddProperty("fioNP", reader.ReadFio("НПИП/ФИОИП", " ") ?? reader.ReadFio("НПФЛ/ФИО", " "));
			AddProperty("PayerName", reader.Read("НПЮЛ@НаимОрг") ?? reader.ReadFio("ФИО", " "));

			// The QUART_NUM value is mapped to a period code, which is then split into period,
			// modifiers and year; only the modifiers are used below.
			var periodCode = classificationSnapshot.FormatProperties.GetCodeForPropertyValue(gfv, FormatsProperties.PropertyEnum.Period,
				reader.Read("QUART_NUM"));
			FormatsProperties.PeriodModifiersEnum pm;
			bool isLikvidation;
			FormatsProperties.PeriodsEnum pe;
			int year;
			classificationSnapshot.PeriodCodesHelper.ParsePeriodsString(periodCode, out pe,out pm, out year);
			// True when the LastPeriodForLikvidation bit is set in the modifier flags.
			isLikvidation = FormatsProperties.PeriodModifiersEnum.LastPeriodForLikvidation == (pm & FormatsProperties.PeriodModifiersEnum.LastPeriodForLikvidation) ||
			                FormatsProperties.PeriodModifiersEnum.LastPeriodForLikvidation == (pm & FormatsProperties.PeriodModifiersEnum.LastPeriodForLikvidation);
			AddProperty("IsLikvidation", isLikvidation ? "true" : "false");

			// Reads prPodp back from properties, so it relies on prPodp having been added above;
			// BossName takes the first FIO path that yields a non-null value.
			if (classificationSnapshot.ClassificationTrash.NeedBossName(gfv, properties["prPodp"]))
				AddProperty("BossName",
					reader.ReadFio("Подписант/ФИО", " ")
					?? reader.ReadFio("НПЮЛ/ФИО", " ")
					?? reader.ReadFio("НПФЛ/ФИО", " ")
					?? reader.ReadFio("СведФЛ1/ФИОФЛ", " ")
					?? reader.ReadFio("НПФЛ3/ФИОФЛ", " "));
		}

		/// <summary>
		/// A null or unknown code gives a message that names the code; a null code leaves the name
		/// empty in that message.
		/// </summary>
		private static string GetServiceDescription(string serviceId)
		{
			return serviceId != null && requestDescription.ContainsKey(serviceId)
				? requestDescription[serviceId]
				: "Неизвестный вид услуги " + serviceId + " (элемент 'КодЗапр').";
		}

		/// <summary>
		/// A null or unknown key is returned unchanged, for example "7" stays "7".
		/// </summary>
		private static string GetResponseFormat(string responseFormatKey)
		{
			return responseFormatKey != null && responseFormat.ContainsKey(responseFormatKey)
				? responseFormat[responseFormatKey]
				: responseFormatKey;
		}

		/// <summary>
		/// A null code also reaches the default branch, because a switch on a null string matches
		/// no case.
		/// </summary>
		private string GetFormNameByCode(string code)
		{
			switch (code)
			{
				case "1": return "Справка о состоянии расчетов по налогам, сборам, пеням и штрафам";
				case "2": return "Выписка операций по расчетам с бюджетом";
				case "3": return "Перечень налоговых деклараций (расчетов) и бухгалтерской отчетности";
				case "4": return "Акт сверки расчетов по налогам, сборам, пеням и штрафам";
				case "5": return "Справка об исполнении налогоплательщиком обязанности по уплате налогов, сборов, пеней, штрафов";
				default: return "Неизвестный ИОН запрос";
			}
		}

		/// <summary>
		/// FnsHelper splits ИдФайл into prefix, recipient, MRI code, normalized name, sender INN
		/// and KPP, and document id; the recipient part is stored under both IDPol and
		/// idPolFromIdFile.
		/// </summary>
		private void ParseIdFile(XmlRequisiteReaderLegacy reader)
		{
			AddProperty("ИдФайл", reader.Read("ИдФайл"));
			string idFilePrefix, idPol, mriCode, normalizedFileName, senderInn, senderKpp, docId;
			FnsHelper.ParseIdFile(gfv, reader.Read("ИдФайл"), out idFilePrefix, out idPol, out mriCode, out normalizedFileName, out senderInn, out senderKpp, out docId);
			AddProperty("CorrectFileName", normalizedFileName);
			AddProperty("IDPol", idPol);
			AddProperty("idPolFromIdFile", idPol);
			AddProperty("MriCode", mriCode);
			AddProperty("docId", docId);
			AddProperty("senderInn", senderInn);
			AddProperty("senderKpp", senderKpp);
			AddProperty("IdFilePrefix", idFilePrefix);
		}
	}
}
