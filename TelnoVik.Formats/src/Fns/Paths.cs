/*
 * Holds only string constants, grouped by report kind in nested classes. Nothing here reads a
 * document; callers resolve each name with the requisites reader or with XmlDocument. Several
 * values appear more than once: "НПЮЛ@ИННЮЛ" is both OrgInn and P1110104.InnYlPred, and
 * "НПФЛ@ИННФЛ" is both PersonInn and P1110104.InnFlPred. Editing one of these constants does not
 * change its twin, so a change in where a requisite sits has to be made in every group that names
 * it.
 */
namespace TelnoVik.Formats.Fns
{
    /// <summary>
    /// Places of the requisites in FNS XML reports (formats 4 and 5). Most are names for
    /// IRequisitesReader.Read: an element with at most its parent ("НПЮЛ/ФИО"), optionally
    /// followed by "@attribute". The ones named "XPath" are full XPath expressions for XmlDocument.
    /// </summary>
    public static class Paths
    {
        /// <summary>
        /// Organisation taxpayer. OrgName and OrgNameLegacy point at two different attributes of
        /// the same НПЮЛ element, НаимОрг and НаимЮЛ.
        /// </summary>
        public const string OrgInn = "НПЮЛ@ИННЮЛ";
        public const string OrgKpp = "НПЮЛ@КПП";
        public const string OrgName = "НПЮЛ@НаимОрг";
        public const string OrgNameLegacy = "НПЮЛ@НаимЮЛ";

        public const string PersonInn = "НПФЛ@ИННФЛ";
        public const string PersonInnLegacy = "ФЛ@ИННФЛ";
        public const string PersonFio = "НПФЛ/ФИО";
        public const string PersonFioLegacy = "НПФЛ/ФИОФЛ";

        /// <summary>
        /// Individual entrepreneur, laid out like the individual above: the INN is an attribute of
        /// НПИП, and the full name is a child element under one of two names.
        /// </summary>
        public const string PersonIpInn = "НПИП@ИННИП";
        public const string PersonIpFio = "НПИП/ФИО";
        public const string PersonIpFioLegacy = "НПИП/ФИОИП";

        public const string SvFlInn = "СвФЛ@ИННФЛ";
        /// <summary>
        /// The participant of a securities deal in form 1670400.
        /// </summary>
        public const string SvPrUchCB1670400 = "СвПрУчЦБ@ИННЮЛ";

        /// <summary>
        /// PrPodp is scoped to the Подписант element. PrPodpUP, PrizOtprUP, RequestCuPrizVidDoc and
        /// NomerDocNP are bare element names with no parent and no attribute.
        /// </summary>
        public const string PrPodp = "Подписант@ПрПодп";
        public const string PrPodpUP = "ПрПодп";
        public const string PrizOtprUP = "ПризОтпрУП";
        public const string OkvedPath = "СвНП@ОКВЭД";
        public const string Phone = "СвНП@Тлф";
        public const string DocDate = "Документ@ДатаДок";
        public const string RequestCuPrizVidDoc = "ПВДок";
        public const string NomerDocNP = "НомерДокНП";

        /// <summary>
        /// OGRN of an organisation and OGRNIP of an entrepreneur. The second is read from НПФЛ, not
        /// from НПИП.
        /// </summary>
        public const string SvPredstOgrn = "НПЮЛ@ОГРН";
        public const string SvPredstOgrnIp = "НПФЛ@ОГРНИП";

        #region Information-service request

        /// <summary>
        /// Request code and response format are attributes of ЗапрИнфУсл. The sender organisation's
        /// fields use the deepest form these names allow: parent, element, then attribute.
        /// </summary>
        public const string InfEsnsService = "ЗапрИнфУсл@КодЗапр";
        public const string RespFormat = "ЗапрИнфУсл@ФормОтв";
        public const string SenderEntitied = "СвОтпр/СвОтпрЮЛ@НаимОрг";
        public const string SenderEntitledInn = "СвОтпр/СвОтпрЮЛ@ИННЮЛ";
        public const string SenderEntitledKpp = "СвОтпр/СвОтпрЮЛ@КПП";
        public const string SenderPerson = "СвОтпрФЛ/ФИО";
        public const string SenderPersonInn = "СвОтпрФЛ@ИННФЛ";

        #endregion

        /// <summary>
        /// The signer's name is looked up under three different child elements of Подписант. The
        /// representative's organisation and document name are attributes of СвПред.
        /// </summary>
        public static class Podpisant
        {
            public const string Fio = "Подписант/ФИО";
            public const string FioOtv = "Подписант/ФИООтв";
            public const string FioOtvRuk = "Подписант/ФИОРук";
            public const string SvpronPred = "Подписант/СвПред@НаимОрг";
            public const string SvpronNaimDok = "Подписант/СвПред@НаимДок";
        }

        /// <summary>
        /// The power of attorney (доверенность) and its representatives.
        /// </summary>
        public static class P1110104
        {
            /// <summary>XPath.</summary>
            public const string SvUpPredFl = "/Файл/Документ/СвУпПред/СвПред/СведФизЛ/ФИО";
            /// <summary>XPath.</summary>
            public const string PredstFl = "/Файл/Документ/СвПредст/НПФЛ/ФИО";
            /// <summary>XPath.</summary>
            public const string PrOblPoln = "/Файл/Документ/СвУпПред/ПрОблПолн";

            /// <summary>
            /// Unlike the three XPath members above, these are reader names. The INN, address and
            /// identity-document names mirror the taxpayer names, under НПЮЛ or НПФЛ.
            /// </summary>
            public const string InnYlPred = "НПЮЛ@ИННЮЛ";
            public const string InnFlPred = "НПФЛ@ИННФЛ";
            public const string SvOrgNaim = "СвОрг@НаимОрг";
            public const string SvPredstAdrRfYl = "НПЮЛ/АдрРФ";
            public const string SvPredstAdrRfFl = "НПФЛ/АдрРФ";
            public const string SvPredstRukInn = "СвРукОрг@ИННФЛ";
            public const string SvPredstRukFio = "СвРукОрг/ФИО";
            public const string SvPredstGrazhd = "НПФЛ@Гражданство";
            public const string SvPredstDataRozhd = "НПФЛ@ДатаРожд";
            public const string SvPredstUdLichn = "НПФЛ/УдЛичн";
            /// <summary>
            /// The three identity-document attributes share one parent with SvPredstUdLichn, which
            /// names the УдЛичн element as a whole.
            /// </summary>
            public const string SvPredstUdLichnDataDok = "НПФЛ/УдЛичн@ДатаДок";
            public const string SvPredstUdLichnVydDoc = "НПФЛ/УдЛичн@ВыдДок";
            public const string SvPredstUdLichnKodVydDoc = "НПФЛ/УдЛичн@КодВыдДок";
            /// <summary>
            /// The same representative data read from СведФизЛ. Only SvPredSvFlDataRozhd carries a
            /// parent, СвПред, in front of the element.
            /// </summary>
            public const string SvPredSvFlInn = "СведФизЛ@ИННФЛ";
            public const string SvPredSvFlAdrRf = "СведФизЛ/АдрРФ";
            public const string SvPredSvFlDataRozhd = "СвПред/СведФизЛ@ДатаРожд";
            public const string SvPredSvFlUdLichn = "СведФизЛ/УдЛичн";
            public const string SvPredSvFlUdLichnDataDok = "СведФизЛ/УдЛичн@ДатаДок";
            public const string SvPredSvFlUdLichnVydDok = "СведФизЛ/УдЛичн@ВыдДок";
            public const string SvPredSvFlUdLichnKodVydDoc = "СведФизЛ/УдЛичн@КодВыдДок";
        }

        /// <summary>
        /// Accounting statements: the file names of their attachments.
        /// </summary>
        public static class BuhOtch
        {
            /// <summary>
            /// Okpo is a requisite, not a file name. FilenamePz and FilenamePz2011 read the same
            /// attribute from different parents. Clarification reads НаимФайл from the same
            /// Пояснения parent that FilenamePz2011 uses.
            /// </summary>
            public const string Okpo = "СвНП@ОКПО";
            public const string FilenamePz = "ПояснЗап@НаимФайлПЗ";
            public const string FilenamePz2011 = "Пояснения@НаимФайлПЗ";
            public const string FilenameAz = "АудитЗакл@НаимФайлАЗ";
            public const string FilenameZsph = "ЗаявСХПр@НаимФайлЗСХП";
            public const string Annotation = "Аннотация@НаимФайл";
            public const string OtchIzmKap = "ОтчИзмКап@НаимФайл";
            public const string OtchPotDenSr = "ОтчДвижДС@НаимФайл";
            public const string Clarification = "Пояснения@НаимФайл";
            public const string MeansForActivities = "ОтчЦелИсп@НаимФайл";
        }

        /// <summary>
        /// VAT return (format 5.04 and later): the file names of its attachments.
        /// </summary>
        public static class Nds504
        {
            /// <summary>
            /// Each attribute repeats its element's name in full. The last one keeps the "_173.5"
            /// suffix in both parts, so it must be copied exactly.
            /// </summary>
            public const string PurchaseBookPath = "КнигаПокуп@НаимКнПок";
            public const string AdditionalPurchaseBookPath = "КнигаПокупДЛ@НаимКнПокДЛ";
            public const string SalesBookPath = "КнигаПрод@НаимКнПрод";
            public const string AdditionalSalesBookPath = "КнигаПродДЛ@НаимКнПродДЛ";
            public const string InvoiceLogPath = "ЖУчВыстСчФ@НаимЖУчВыстСчФ";
            public const string ReceivedInvoiceLogPath = "ЖУчПолучСчФ@НаимЖУчПолучСчФ";
            public const string PersonIssuedInvoicePath = "ВыстСчФ_173.5@НаимВыстСчФ_173.5";
        }
    }
}
