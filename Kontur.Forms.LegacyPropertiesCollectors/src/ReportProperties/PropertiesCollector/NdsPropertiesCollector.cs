/*
 * Collects named string properties from an uploaded XML report and stores them in the inherited
 * properties collection. GetProperties calls the base GetProperties first. The Collect override
 * fills properties from an XmlRequisiteReaderLegacy: identification parts parsed from ИдФайл,
 * payer and tax office fields, attachment names, form-specific attributes chosen by the form code
 * in gfv, report period fields and signer details. GetProperties then may add a payment order
 * property and always adds the configured requisite sums. It rewinds the stream before each of
 * these extra passes, so the stream must support seeking. Every step writes to the one properties
 * collection, and later steps read values that earlier steps stored there.
 */
namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    using System.Collections.Specialized;
    using System.Globalization;
    using System.IO;
    using System.Xml.Linq;
    using System.Xml.XPath;
    using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.DataLoad;
    using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers;
    using Kontur.FormsClassification;
    using Kontur.FormsClassification.Core;
    using Kontur.FormsClassification.Trash;
    using Kontur.FormsClassification.Tools;

    public class NdsPropertiesCollector : XmlPropertiesCollector
    {
        /// <summary>
        /// Built for this gfv in the constructor; it decides from already collected properties
        /// whether a payment order property is needed, and computes that property.
        /// </summary>
        private readonly IPaymentOrderHelper paymentOrderHelper;
        /// <summary>
        /// Maps output property names to requisite specs; GetProperties writes one formatted value
        /// for each sum this reader yields.
        /// </summary>
        private readonly SummingRequisiteReader sumReqReader;

        public NdsPropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot)
            : base(gfv, classificationSnapshot)
        {
            // The base constructor has already run, so this FnsHelper replaces any helper it set;
            // AddPaymentOrderProperties later uses it to prepare the period string.
            helper = new FnsHelper(classificationSnapshot);
            paymentOrderHelper = new PaymentOrderHelper(gfv, classificationSnapshot);
            // Keys are output property names and values name a parent@attribute path. The
            // WithVidDoc entries also carry a two-digit code as a second argument, so one path
            // such as КнПокСтр@СумНДСВыч appears under three keys that differ only in that code
            // (20, 19 and 06).
            sumReqReader = SummingRequisiteReader.InitializeFromList(
                new System.Collections.Generic.Dictionary<string, SumReqProperty>
                    {
                            {"sum_gf1010_НалВычПод", SumReqProperty.Simple("СумОпер4@НалВычПод")},
                            {"sum_gf1010_СумИсчисл", SumReqProperty.Simple("СумУплНА@СумИсчисл")},
                            {"sum_gf1010_НалВосст", SumReqProperty.Simple("СумОпер4@НалВосст")},
                            {"sum_gf1010_НалНеПод", SumReqProperty.Simple("СумОпер4@НалНеПод")},
                            {"sum_gf1010_КорНалИзмЦен_КорИсч.164.23Ув", SumReqProperty.Simple("КорНалИзмЦен@КорИсч.164.23Ув")},
                            {"sum_gf1010_КорНБВозврТов_НалВосст", SumReqProperty.Simple("КорНБВозврТов@НалВосст")},
                            {"sum_gf1010_КорНалВозврТов_КорИсч.164.23", SumReqProperty.Simple("КорНалВозврТов@КорИсч.164.23")},
                            {"sum_gf1010_КорНалИзмЦен_КорИсч.164.23Ум", SumReqProperty.Simple("КорНалИзмЦен@КорИсч.164.23Ум")},
                            {"sum_gf1107_СумНалПокуп", SumReqProperty.Simple("ВыстСчФ_173.5@СумНалПокуп")},
                            {"sum_gf1102_СумНДССФ18_06", SumReqProperty.WithVidDoc("КнПродСтр@СумНДССФ18", "06")},
                            {"sum_gf1102_СумНДССФ10_06", SumReqProperty.WithVidDoc("КнПродСтр@СумНДССФ10", "06")},
                            {"sum_gf1103_СумНДСВыч_20", SumReqProperty.WithVidDoc("КнПокСтр@СумНДСВыч", "20")},
                            {"sum_gf1103_СумНДСВыч_19", SumReqProperty.WithVidDoc("КнПокСтр@СумНДСВыч", "19")},
                            {"sum_gf1103_СумНДСВыч_06", SumReqProperty.WithVidDoc("КнПокСтр@СумНДСВыч", "06")},
                            {"sum_gf1105_СумНДС_20", SumReqProperty.WithVidDoc("КнПокДЛСтр@СумНДС", "20")},
                            {"sum_gf1105_СумНДС_19", SumReqProperty.WithVidDoc("КнПокДЛСтр@СумНДС", "19")},
                            {"sum_gf1105_СумНДС_06", SumReqProperty.WithVidDoc("КнПокДЛСтр@СумНДС", "06")},
                            {"sum_gf1106_СумНДССФ18_06", SumReqProperty.WithVidDoc("КнПродДЛСтр@СумНДССФ18", "06")},
                            {"sum_gf1106_СумНДССФ10_06", SumReqProperty.WithVidDoc("КнПродДЛСтр@СумНДССФ10", "06")},
                    });
        }

        public override NameValueCollection GetProperties(Stream file)
        {
            // The base pass fills the shared properties field, so its return value is not needed;
            // the same collection is returned at the end.
            base.GetProperties(file);
            // NeedCollect inspects the properties gathered so far, which is why this check must
            // come after the base pass.
            if (paymentOrderHelper.NeedCollect(properties))
                AddPaymentOrderProperties(file);
            if (sumReqReader != null)
            {
                // The base pass and AddPaymentOrderProperties may already have consumed the
                // stream, so it is rewound to the start; on a stream that cannot seek, Seek throws
                // NotSupportedException.
                file.Seek(0, SeekOrigin.Begin);
                // Each sum goes straight to NameValueCollection.Add rather than through
                // AddProperty, formatted with two decimals in the invariant culture. For example,
                // 1234.5 becomes "1234.50" with a dot separator whatever the thread culture. Add
                // appends, so a key that is already present gains a second value instead of being
                // replaced.
                foreach (var sum in sumReqReader.GetSums(file))
                    properties.Add(sum.Key, sum.Value.ToString("0.00", CultureInfo.InvariantCulture));
            }

            return properties;
        }

        /// <summary>
        /// Reads one document in a fixed order: ИдФайл parts, payer and tax office fields,
        /// attachment names, form-specific values, report period fields, and finally the signer and
        /// contact fields in CollectTrash.
        /// </summary>
        protected override void Collect(XmlRequisiteReaderLegacy reader)
        {
            // The raw ИдФайл is stored under OriginalIdFile inside this call, before it is added
            // again under its own name on the next line.
            AddPropertiesFromIdFile(reader);
            AddProperty("ИдФайл", reader.Read("ИдФайл"));
            // The individual INN argument uses ИННФЛ and falls back to ИННИП only when the first
            // read gives null; the organisation INN and КПП are passed as read, possibly null.
            AddPayerProperties(reader.Read("НПЮЛ@ИННЮЛ"), reader.Read("ИННФЛ") ?? reader.Read("ИННИП"), reader.Read("КПП"));
            AddProperty("ПоМесту", reader.Read("ПоМесту"));
            AddProperty("КодНО", reader.Read("КодНО"));
            AddAttachmentsFileNameProperties(reader);
            ReadNdsProperties(reader);
            // Correction number, year and period are passed as raw strings; unlike
            // RarPropertiesCollector, no default is supplied when НомКорр is missing.
            AddReportProperties(
                reader.Read("НомКорр"),
                reader.Read("ОтчетГод"),
                reader.Read("Период"));
            CollectTrash(reader);
        }

        private void CollectTrash(XmlRequisiteReaderLegacy reader)
        {
            AddProperty("fioPodp", reader.ReadFio("Подписант/ФИО"));
            // fioNP takes the name from НПИП/ФИОИП and falls back to НПФЛ/ФИО when the first read
            // yields null.
            AddProperty("fioNP", reader.ReadFio("НПИП/ФИОИП") ?? reader.ReadFio("НПФЛ/ФИО"));
            // FormWithRepresentative is added, as "true", only when the classification check
            // passes for this gfv and the signer's ПрПодп value; otherwise the property is absent
            // rather than "false".
            if (classificationSnapshot.ClassificationTrash.FormWithRepresentative(this.gfv, reader.Read("Подписант@ПрПодп")))
                AddProperty("FormWithRepresentative", "true");
            AddProperty("naimOrgUpPred", reader.Read("Подписант/СвПред@НаимОрг"));
            AddProperty("naimDocUpPred", reader.Read("Подписант/СвПред@НаимДок"));
            AddProperty("okved", reader.Read("СвНП@ОКВЭД"));
            var contentType = classificationSnapshot.ClassificationTrash.GetContentType(this.gfv);
            // This flag is written as "true" for Parametrised content and "false" for any other
            // content type, lower-cased from bool.ToString().
            var mriCodeProvidedByForm = contentType == ContentType.Parametrised;
            AddProperty("mriCodeProvidedByForm", mriCodeProvidedByForm.ToString().ToLower());
            AddProperty("prPodp", reader.Read("Подписант@ПрПодп"));
            AddProperty("phone", reader.Read("СвНП@Тлф"));
        }

        /// <summary>
        /// Copies the name attribute of each attachment element under a key prefixed with
        /// "Attachments/"; an element missing from the file gives a null read.
        /// </summary>
        private void AddAttachmentsFileNameProperties(XmlRequisiteReaderLegacy reader)
        {
            AddProperty("Attachments/НаимКнПок", reader.Read("КнигаПокуп@НаимКнПок"));
            AddProperty("Attachments/НаимКнПокДЛ", reader.Read("КнигаПокупДЛ@НаимКнПокДЛ"));
            AddProperty("Attachments/НаимКнПрод", reader.Read("КнигаПрод@НаимКнПрод"));
            AddProperty("Attachments/НаимКнПродДЛ", reader.Read("КнигаПродДЛ@НаимКнПродДЛ"));
            AddProperty("Attachments/НаимЖУчВыстСчФ", reader.Read("ЖУчВыстСчФ@НаимЖУчВыстСчФ"));
            AddProperty("Attachments/НаимЖУчПолучСчФ", reader.Read("ЖУчПолучСчФ@НаимЖУчПолучСчФ"));
            AddProperty("Attachments/НаимВыстСчФ_173.5", reader.Read("ВыстСчФ_173.5@НаимВыстСчФ_173.5"));
        }

        /// <summary>
        /// Adds form-specific properties. IdHelperCore splits gfv into a form code, which picks the
        /// branch, and a variant number. A form code that matches no case adds nothing here.
        /// </summary>
        private void ReadNdsProperties(XmlRequisiteReaderLegacy reader)
        {
            var variant = IdHelperCore.GetVariantId(gfv);
            switch (IdHelperCore.GetGF(gfv))
            {
                case 101000:
                    // In this branch most keys are full slash paths such as /Файл/Документ/...,
                    // while the reader is given the short parent@attribute form; a few keys, such
                    // as ПризнНал8 and PayerName, use bare names instead.
                    AddProperty("/Файл/Документ/НДС/СумУплНП/@СумПУ_173.5", reader.Read("СумУплНП@СумПУ_173.5"));
                    AddProperty("ПризнНал8-12", reader.Read("Файл@ПризнНал8-12"));
                    AddProperty("ПризнНал8", reader.Read("Файл@ПризнНал8"));
                    AddProperty("ПризнНал81", reader.Read("Файл@ПризнНал81"));
                    AddProperty("ПризнНал9", reader.Read("Файл@ПризнНал9"));
                    AddProperty("ПризнНал91", reader.Read("Файл@ПризнНал91"));
                    AddProperty("ПризнНал10", reader.Read("Файл@ПризнНал10"));
                    AddProperty("ПризнНал11", reader.Read("Файл@ПризнНал11"));
                    AddProperty("ПризнНал12", reader.Read("Файл@ПризнНал12"));
                    AddProperty("НаимВыстСчФ_173.5", reader.Read("ВыстСчФ_173.5@НаимВыстСчФ_173.5"));
                    AddProperty("/Файл/Документ/НДС/КнигаПокупДЛ/@НаимКнПокДЛ", reader.Read("КнигаПокупДЛ@НаимКнПокДЛ"));
                    AddProperty("/Файл/Документ/НДС/КнигаПродДЛ/@НаимКнПродДЛ", reader.Read("КнигаПродДЛ@НаимКнПродДЛ"));
                    AddProperty("/Файл/Документ/НДС/СумУпл164/СумНалОб/@НалВосстОбщ", reader.Read("СумНалОб@НалВосстОбщ"));
                    AddProperty("/Файл/Документ/НДС/НалПодтв0/СумОпер4/@НалВосст", reader.Read("СумОпер4@НалВосст"));
                    AddProperty("/Файл/Документ/НДС/НалПодтв0/СумОпер1010447/@НалВосст", reader.Read("СумОпер1010447@НалВосст"));
                    AddProperty("/Файл/Документ/НДС/НалНеПодтв0/СумОпер6/@СумНал164", reader.Read("СумОпер6@СумНал164"));
                    AddProperty("/Файл/Документ/НДС/НалНеПодтв0/СумОпер1010449/@НалВосст", reader.Read("СумОпер1010449@НалВосст"));
                    AddProperty("/Файл/Документ/НДС/НалНеПодтв0/СумОпер1010450/@КорНалБазаУв", reader.Read("СумОпер1010450@КорНалБазаУв"));
                    AddProperty("/Файл/Документ/НДС/СумУпл164/СумНалВыч/@НалВычОбщ", reader.Read("СумНалВыч@НалВычОбщ"));
                    AddProperty("/Файл/Документ/НДС/НалПодтв0/СумОпер4/@НалВычПод", reader.Read("СумОпер4@НалВычПод"));
                    AddProperty("/Файл/Документ/НДС/НалПодтв0/СумОпер4/@НалНеПод", reader.Read("СумОпер4@НалНеПод"));
                    AddProperty("/Файл/Документ/НДС/НалВычПред0/СумПер/СумОпер5/@НалВычПод", reader.Read("СумОпер5@НалВычПод"));
                    AddProperty("/Файл/Документ/НДС/НалВычПред0/СумПер/СумОпер5/@НалВычНеПод", reader.Read("СумОпер5@НалВычНеПод"));
                    AddProperty("/Файл/Документ/НДС/НалНеПодтв0/СумОпер6/@НалВычНеПод", reader.Read("СумОпер6@НалВычНеПод"));
                    AddProperty("/Файл/Документ/НДС/НалНеПодтв0/СумОпер1010450/@КорНалБазаУм", reader.Read("СумОпер1010450@КорНалБазаУм"));
                    // PayerName uses the organisation name and falls back to the ФИО read through
                    // ReadFio when НПЮЛ@НаимОрг is null.
                    AddProperty("PayerName", reader.Read("НПЮЛ@НаимОрг") ?? reader.ReadFio("ФИО"));
                    AddProperty("/Файл/Документ/НДС/СумУплНП/@СумПУ_173.1", reader.Read("СумУплНП@СумПУ_173.1"));
                    AddProperty("/Файл/Документ/НДС/СумУпл164/СумНалВыч/@НалУплТамож", reader.Read("СумНалВыч@НалУплТамож"));
                    AddProperty("/Файл/Документ/НДС/СумУпл164/СумВычИн/СведНалГодИ/СумНалВыч/@НалУплНОТовТС", reader.Read("СумНалВыч@НалУплНОТовТС"));
                    AddProperty("/Файл/Документ/НДС/СумУпл164/СумНалВыч/@НалУплПокНА", reader.Read("СумНалВыч@НалУплПокНА"));
                    AddProperty("/Файл/Документ/НДС/НалВычПред0/@СумВозмПдтв", reader.Read("НалВычПред0@СумВозмПдтв"));
                    AddProperty("/Файл/Документ/НДС/НалНеПодтв0/@СумНал164Ит", reader.Read("НалНеПодтв0@СумНал164Ит"));
                    AddProperty("/Файл/Документ/НДС/НалНеПодтв0/@НалВычНеПодИт", reader.Read("НалНеПодтв0@НалВычНеПодИт"));
                    AddProperty("/Файл/Документ/НДС/НалНеПодтв0/СумОпер1010449/@КорИсч.164.23", reader.Read("СумОпер1010449@КорИсч.164.23"));
                    AddProperty("/Файл/Документ/НДС/НалНеПодтв0/СумОпер1010450/@КорИсч.164.23Ув", reader.Read("СумОпер1010450@КорИсч.164.23Ув"));
                    AddProperty("/Файл/Документ/НДС/НалНеПодтв0/СумОпер1010450/@КорИсч.164.23Ум", reader.Read("СумОпер1010450@КорИсч.164.23Ум"));
                    AddProperty("/Файл/Документ/НДС/НалВычПред0/@СумВозмНеПдтв", reader.Read("НалВычПред0@СумВозмНеПдтв"));
                    AddProperty("/Файл/Документ/НДС/НалПодтв0/КорНБИзмЦен/@КорНалБазаУм", reader.Read("КорНБИзмЦен@КорНалБазаУм"));
                    AddProperty("/Файл/Документ/НДС/НалПодтв0/КорНБИзмЦен/@КорНалБазаУв", reader.Read("КорНБИзмЦен@КорНалБазаУв"));
                    AddProperty("/Файл/Документ/НДС/НалПодтв0/КорНБВозврТов/@НалВосст", reader.Read("КорНБВозврТов@НалВосст"));
                    AddProperty("/Файл/Документ/НДС/НалНеПодтв0/КорНалВозврТов/@НалВосст", reader.Read("КорНалВозврТов@НалВосст"));
                    AddProperty("/Файл/Документ/НДС/НалНеПодтв0/КорНалИзмЦен/@КорНалБазаУм", reader.Read("КорНалИзмЦен@КорНалБазаУм"));
                    AddProperty("/Файл/Документ/НДС/НалНеПодтв0/КорНалИзмЦен/@КорНалБазаУв", reader.Read("КорНалИзмЦен@КорНалБазаУв"));
                    switch (variant)
                    {
                        case 12:
                            break;
                        case 13:
                            break;
                    }

                    break;

                case 110200:
                    // Each of the seven branches from 110200 to 110800 stores its ПризнСвед sign
                    // from Документ, plus a bare-named property read from the whole
                    // Документ/<element> path. Five of them also add that element's attributes
                    // under full slash-path keys.
                    AddProperty("/Файл/Документ/@ПризнСвед9", reader.Read("Документ@ПризнСвед9"));
                    AddProperty("КнигаПрод", reader.Read("Документ/КнигаПрод"));
                    AddProperty("/Файл/Документ/КнигаПрод/@СтПродБезНДС18", reader.Read("КнигаПрод@СтПродБезНДС18"));
                    AddProperty("/Файл/Документ/КнигаПрод/@СтПродБезНДС10", reader.Read("КнигаПрод@СтПродБезНДС10"));
                    AddProperty("/Файл/Документ/КнигаПрод/@СтПродБезНДС0", reader.Read("КнигаПрод@СтПродБезНДС0"));
                    AddProperty("/Файл/Документ/КнигаПрод/@СумНДСВсКПр18", reader.Read("КнигаПрод@СумНДСВсКПр18"));
                    AddProperty("/Файл/Документ/КнигаПрод/@СумНДСВсКПр10", reader.Read("КнигаПрод@СумНДСВсКПр10"));
                    AddProperty("/Файл/Документ/КнигаПрод/@СтПродОсвВсКПр", reader.Read("КнигаПрод@СтПродОсвВсКПр"));
                    switch (variant)
                    {
                        case 1:
                            break;
                        case 2:
                            break;
                    }

                    break;

                case 110300:
                    AddProperty("/Файл/Документ/@ПризнСвед8", reader.Read("Документ@ПризнСвед8"));
                    AddProperty("КнигаПокуп", reader.Read("Документ/КнигаПокуп"));
                    AddProperty("/Файл/Документ/КнигаПокуп/@СумНДСВсКПк", reader.Read("КнигаПокуп@СумНДСВсКПк"));
                    switch (variant)
                    {
                        case 1:
                            break;
                        case 2:
                            break;
                    }

                    break;

                case 110400:
                    AddProperty("/Файл/Документ/@ПризнСвед10", reader.Read("Документ@ПризнСвед10"));
                    AddProperty("ЖУчВыстСчФ", reader.Read("Документ/ЖУчВыстСчФ"));
                    switch (variant)
                    {
                        case 1:
                            break;
                        case 2:
                            break;
                    }

                    break;

                case 110500:
                    AddProperty("/Файл/Документ/@ПризнСвед81", reader.Read("Документ@ПризнСвед81"));
                    AddProperty("КнигаПокупДЛ", reader.Read("Документ/КнигаПокупДЛ"));
                    AddProperty("/Файл/Документ/КнигаПокупДЛ/@СумНДСИтП1Р8", reader.Read("КнигаПокупДЛ@СумНДСИтП1Р8"));
                    AddProperty("/Файл/Документ/КнигаПокупДЛ/@СумНДСИтКПк", reader.Read("КнигаПокупДЛ@СумНДСИтКПк"));
                    switch (variant)
                    {
                        case 1:
                            break;
                        case 2:
                            break;
                    }

                    break;

                case 110600:
                    AddProperty("/Файл/Документ/@ПризнСвед91", reader.Read("Документ@ПризнСвед91"));
                    AddProperty("КнигаПродДЛ", reader.Read("Документ/КнигаПродДЛ"));
                    AddProperty("/Файл/Документ/КнигаПродДЛ/@СтПродВсП1Р9_18", reader.Read("КнигаПродДЛ@СтПродВсП1Р9_18"));
                    AddProperty("/Файл/Документ/КнигаПродДЛ/@СтПродВсП1Р9_10", reader.Read("КнигаПродДЛ@СтПродВсП1Р9_10"));
                    AddProperty("/Файл/Документ/КнигаПродДЛ/@СтПродВсП1Р9_0", reader.Read("КнигаПродДЛ@СтПродВсП1Р9_0"));
                    AddProperty("/Файл/Документ/КнигаПродДЛ/@СумНДСВсП1Р9_18", reader.Read("КнигаПродДЛ@СумНДСВсП1Р9_18"));
                    AddProperty("/Файл/Документ/КнигаПродДЛ/@СумНДСВсП1Р9_10", reader.Read("КнигаПродДЛ@СумНДСВсП1Р9_10"));
                    AddProperty("/Файл/Документ/КнигаПродДЛ/@СтПродОсвП1Р9Вс", reader.Read("КнигаПродДЛ@СтПродОсвП1Р9Вс"));
                    AddProperty("/Файл/Документ/КнигаПродДЛ/@ИтСтПродКПр18", reader.Read("КнигаПродДЛ@ИтСтПродКПр18"));
                    AddProperty("/Файл/Документ/КнигаПродДЛ/@ИтСтПродКПр10", reader.Read("КнигаПродДЛ@ИтСтПродКПр10"));
                    AddProperty("/Файл/Документ/КнигаПродДЛ/@ИтСтПродКПр0", reader.Read("КнигаПродДЛ@ИтСтПродКПр0"));
                    AddProperty("/Файл/Документ/КнигаПродДЛ/@СумНДСИтКПр18", reader.Read("КнигаПродДЛ@СумНДСИтКПр18"));
                    AddProperty("/Файл/Документ/КнигаПродДЛ/@СумНДСИтКПр10", reader.Read("КнигаПродДЛ@СумНДСИтКПр10"));
                    AddProperty("/Файл/Документ/КнигаПродДЛ/@ИтСтПродОсвКПр", reader.Read("КнигаПродДЛ@ИтСтПродОсвКПр"));
                    switch (variant)
                    {
                        case 1:
                            break;
                        case 2:
                            break;
                    }

                    break;

                case 110700:
                    AddProperty("/Файл/Документ/@ПризнСвед12", reader.Read("Документ@ПризнСвед12"));
                    AddProperty("/Файл/Документ/ВыстСчФ_173.5/@СумНалПокуп", reader.Read("ВыстСчФ_173.5@СумНалПокуп"));
                    AddProperty("ВыстСчФ_173.5", reader.Read("Документ/ВыстСчФ_173.5"));
                    switch (variant)
                    {
                        case 1:
                            break;
                        case 2:
                            break;
                    }

                    break;

                case 110800:
                    AddProperty("/Файл/Документ/@ПризнСвед11", reader.Read("Документ@ПризнСвед11"));
                    AddProperty("ЖУчПолучСчФ", reader.Read("Документ/ЖУчПолучСчФ"));
                    switch (variant)
                    {
                        case 1:
                            break;
                        case 2:
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// FnsHelper.ParseIdFile splits the ИдФайл value into its parts for this gfv. The parsed
        /// code is stored under both IDPol and idPolFromIdFile.
        /// </summary>
        protected void AddPropertiesFromIdFile(XmlRequisiteReaderLegacy reader)
        {
            var idFile = reader.Read("ИдФайл");
            AddProperty("OriginalIdFile", idFile);
            string prefix, code, mri, correctFileName, senderInn, senderKpp, recipientCode;
            FnsHelper.ParseIdFile(
                this.gfv,
                idFile,
                out prefix,
                out code,
                out mri,
                out correctFileName,
                out senderInn,
                out senderKpp,
                out recipientCode);
            AddProperty("CorrectFileName", correctFileName);
            AddProperty("IDPol", code);
            AddProperty("idPolFromIdFile", code);
            AddProperty("MriCode", mri);
            AddProperty("senderInn", senderInn);
            AddProperty("senderKpp", senderKpp);
            AddProperty("IdFilePrefix", prefix);
        }

        /// <summary>
        /// Reloads the whole document as an XDocument and builds an optional period string and the
        /// document date. It stores whatever the payment order helper derives from them under the
        /// helper's own property name.
        /// </summary>
        protected void AddPaymentOrderProperties(Stream stream)
        {
            // XmlReader.Create reads from the stream's current position, so without this rewind
            // the load would start mid-stream or at the end and fail.
            stream.Seek(0, SeekOrigin.Begin);
            var xdoc = XDocument.Load(System.Xml.XmlReader.Create(stream));
            string period;
            long accountingPeriodBegin;
            long accountingPeriodEnd;
            // A period is prepared only when both AccountingPeriodBegin and AccountingPeriodEnd
            // hold strings that parse as long. A missing key returns null, TryParse then returns
            // false, and period stays null.
            if (long.TryParse(properties["AccountingPeriodBegin"], out accountingPeriodBegin) &&
                long.TryParse(properties["AccountingPeriodEnd"], out accountingPeriodEnd))
            {
                period = helper.PreparePeriod(accountingPeriodBegin, long.Parse(properties["AccountingPeriodEnd"]), true);
            }
            else
            {
                period = null;
            }

            // The null-conditional chain yields null when /Файл/Документ or its ДатаДок attribute
            // is missing, so the lookup gives the helper a null date instead of throwing.
            var docDateString = xdoc.XPathSelectElement("/Файл/Документ")?.Attribute("ДатаДок")?.Value;

            // AccountingYear and PeriodCode come from properties stored earlier and are null if no
            // earlier step stored them.
            AddProperty(paymentOrderHelper.PropertyName, paymentOrderHelper.CollectProperty(xdoc, docDateString, period, properties["AccountingYear"], properties["PeriodCode"]));
        }
    }
}
