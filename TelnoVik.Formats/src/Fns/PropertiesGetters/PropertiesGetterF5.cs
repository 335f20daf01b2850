/*
 * Builds taxpayer identity and extra document properties from a requisites reader, on top of the
 * F4 getter. TaxPayer tries an ordered list of INN paths and builds the payer from the first one
 * present. GetAdditionalProperties adds signer, Okved and phone values to the base set. For
 * warrant forms built from a stream, it also adds representative details, read both from the
 * reader and from an XmlDocument parsed once in the constructor. The address and identity-document
 * helpers flatten attribute groups into comma-separated strings, and subclasses can reuse them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Tools;
using Kontur.FormsClassification.Trash;
using TelnoVik.Formats.Fns.ReportingPeriodReaders;

namespace TelnoVik.Formats.Fns.PropertiesGetters
{
    public class PropertiesGetterF5 : PropertiesGetterF4
    {
        /// <summary>
        /// XML copy of the whole content. It is kept only when the stream constructor ran for a
        /// form that IsSomeWarrant accepts; otherwise it is null, which switches off the XML-based
        /// part of GetAdditionalProperties.
        /// </summary>
        private readonly XmlDocument document;

        /// <summary>
        /// The base constructor finishes before ParseAsXmlIfSmall runs, so the parse rewinds the
        /// same stream and reads it again from position 0.
        /// </summary>
        public PropertiesGetterF5(IClassificationProvider classificationProvider, Stream content, int gfv, AbstractReportingPeriodReader pr)
            : base(classificationProvider, content, gfv, pr)
        {
            document = ParseAsXmlIfSmall(content, gfv);
        }

        /// <summary>
        /// Used when a reader already exists. No XML is parsed, so instances built this way never
        /// produce the representative properties that depend on document.
        /// </summary>
        public PropertiesGetterF5(IClassificationProvider classificationProvider, IRequisitesReader reader, int gfv, AbstractReportingPeriodReader pr)
            : base(classificationProvider, reader, gfv, pr)
        {
        }

        /// <summary>
        /// Returns null for Nds2015 attachments and an empty TaxPayer when no known INN path yields
        /// a value. Otherwise it returns the payer from the first path, in the order below, that
        /// has an INN, so reordering the checks changes which value wins when a document carries
        /// several.
        /// </summary>
        public override TaxPayer TaxPayer
        {
            get
            {
                if (classificationProvider.Snapshot.ClassificationTrash.IsNds2015Attachment(gfv))
                    return null;

                string innNode;
                // GF 115900 reads only the bank paths. A missing bank INN gives an empty TaxPayer
                // at once, without falling through to the generic paths.
                if (IdHelperCore.GetGF(gfv) == 115900)
                    return (innNode = reader.Read(Nds1151001AttachmentPath.BankInn)) != null
                               ? new TaxPayer(reader.Read(Nds1151001AttachmentPath.BankName),
                                              innNode,
                                              reader.Read(Nds1151001AttachmentPath.BankKpp))
                               : new TaxPayer();

                // The name falls back to OrgNameLegacy when OrgName is absent; the KPP has no
                // fallback.
                if ((innNode = reader.Read(Paths.OrgInn)) != null)
                    return new TaxPayer(reader.Read(Paths.OrgName) ?? reader.Read(Paths.OrgNameLegacy),
                                        innNode,
                                        reader.Read(Paths.OrgKpp));
                // For individuals the FIO fills both the name and fio.
                if ((innNode = reader.Read(Paths.PersonInn) ?? reader.Read(Paths.PersonInnLegacy)) != null)
                    return new TaxPayer(GetFio(Paths.PersonFio) ?? GetFio(Paths.PersonFioLegacy), innNode, null, GetFio(Paths.PersonFio) ?? GetFio(Paths.PersonFioLegacy));
                // The branches for individuals pass null as the third TaxPayer argument and use
                // the FIO for both the first and fourth.
                if ((innNode = reader.Read(Paths.PersonIpInn)) != null)
                    return new TaxPayer(GetFio(Paths.PersonIpFio) ?? GetFio(Paths.PersonIpFioLegacy), innNode, null, GetFio(Paths.PersonIpFio) ?? GetFio(Paths.PersonIpFioLegacy));
                // This bare-attribute path reuses the IP FIO paths of the previous branch instead
                // of a name path of its own.
                if ((innNode = reader.Read("НПИП@ИННФЛ")) != null)
                    return new TaxPayer(GetFio(Paths.PersonIpFio) ?? GetFio(Paths.PersonIpFioLegacy), innNode, null, GetFio(Paths.PersonIpFio) ?? GetFio(Paths.PersonIpFioLegacy));
                if ((innNode = reader.Read(Paths.SvFlInn)) != null)
                    return new TaxPayer(GetFio("ФИОФЛ"), innNode, null, GetFio("ФИОФЛ"));
                // Name and KPP for this case come from PathF3 constants, not from Paths.
                if ((innNode = reader.Read(Paths.SvPrUchCB1670400)) != null)
                    return new TaxPayer(reader.Read(PathF3.NameOrgPrCB), innNode, reader.Read(PathF3.KppPrCB));
                // From here on, literal paths with the СвНП/ prefix are tried before their shorter
                // forms, and the bare ИННФЛ and ИННИП come last, so the most qualified match is
                // taken first.
                if ((innNode = reader.Read("СвНП/СведЮЛ@ИННЮЛ")) != null)
                    return new TaxPayer(reader.Read("СвНП/СведЮЛ@НаимОрг"), innNode, reader.Read("СвНП/СведЮЛ@КПП"));
                if ((innNode = reader.Read("СвНП/СведИП@ИННИП")) != null)
                    return new TaxPayer(GetFio("СведИП/ФИОИП"), innNode, null, GetFio("СведИП/ФИОИП"));
                if ((innNode = reader.Read("СвНП/СведИП@ИННФЛ")) != null)
                    return new TaxPayer(GetFio("СведИП/ФИОИП"), innNode, null, GetFio("СведИП/ФИОИП"));
                if ((innNode = reader.Read("СведЮЛ@ИННЮЛ")) != null)
                    return new TaxPayer(reader.Read("СведЮЛ@НаимОрг"), innNode, reader.Read("СведЮЛ@КПП"));
                if ((innNode = reader.Read("СведИП@ИННИП")) != null)
                    return new TaxPayer(GetFio("ФИОИП"), innNode, null, GetFio("ФИОИП"));
                if ((innNode = reader.Read("СвНП@ИННЮЛ")) != null)
                    return new TaxPayer(reader.Read("СвНП@НаимОрг"), innNode, reader.Read("СвНП@КПП"));
                // The bare ИННФЛ branch takes its FIO from СвНП/ФИО, while the bare ИННИП branch
                // below uses ФИОИП.
                if ((innNode = reader.Read("ИННФЛ")) != null)
                    return new TaxPayer(GetFio("СвНП/ФИО"), innNode, null, GetFio("СвНП/ФИО"));
                if ((innNode = reader.Read("ИННИП")) != null)
                    return new TaxPayer(GetFio("ФИОИП"), innNode, null, GetFio("ФИОИП"));
                // Nothing matched, so the result is an empty TaxPayer, as opposed to the null
                // returned for Nds2015 attachments.
                return new TaxPayer();
            }
        }

        /// <summary>
        /// Supplies НомКорр as the name the base class uses; the Ion and RequestCU subclasses
        /// return null here instead.
        /// </summary>
        protected override string PrizVidDocName
        {
            get { return "НомКорр"; }
        }

        /// <summary>
        /// Parses the entire stream only when IsSomeWarrant accepts gfv1 and returns null
        /// otherwise. For those forms the stream must be seekable, because its position is read and
        /// set.
        /// </summary>
        private XmlDocument ParseAsXmlIfSmall(Stream content, int gfv1)
        {
            if (!classificationProvider.Snapshot.ClassificationTrash.IsSomeWarrant(gfv1))
                return null;

            // Saving and restoring the position leaves the stream where the caller had it, so
            // anything that reads it after construction does not find it moved to the end by Load.
            var startPosition = content.Position;
            content.Position = 0;
            // A null XmlResolver stops Load from fetching external DTDs or entities that the
            // document references.
            var document1 = new XmlDocument {XmlResolver = null};
            document1.Load(content);
            content.Position = startPosition;
            return document1;
        }

        /// <summary>
        /// For non-warrant forms NaimOrgUpPred comes from SvpronPred; for warrant forms with a
        /// parsed document it comes from SvOrgNaim. The IsSomeWarrant test keeps the two sources
        /// from both applying.
        /// </summary>
        protected override HashSet<PropEntry> GetAdditionalProperties()
        {
            var propEntries = base.GetAdditionalProperties();
            string fioPodp;
            // Bank notifications try FioOtv, then FioOtvRuk; every other form reads Podpisant.Fio.
            if (classificationProvider.Snapshot.ClassificationTrash.IsNotificationBank(gfv))
                fioPodp = GetFio(Paths.Podpisant.FioOtv) ?? GetFio(Paths.Podpisant.FioOtvRuk);
            else
                fioPodp = GetFio(Paths.Podpisant.Fio);
            if (fioPodp != null)
                propEntries.Add(new PropEntry(PropertiesMain.FioPodp, fioPodp));
            if (!classificationProvider.Snapshot.ClassificationTrash.IsSomeWarrant(gfv))
            {
                var nameOrgUpPred = reader.Read(Paths.Podpisant.SvpronPred);
                if (!string.IsNullOrEmpty(nameOrgUpPred))
                    propEntries.Add(new PropEntry(PropertiesMain.NaimOrgUpPred, nameOrgUpPred));
            }

            // These three go through AddIfSignificant instead of the explicit checks above,
            // whatever the form type.
            propEntries.AddIfSignificant(new PropEntry(PropertiesMain.Okved, reader.Read(Paths.OkvedPath)));
            propEntries.AddIfSignificant(new PropEntry(PropertiesMain.Phone, reader.Read(Paths.Phone)));
            propEntries.AddIfSignificant(new PropEntry(PropertiesMain.NaimDocUpPred, reader.Read(Paths.Podpisant.SvpronNaimDok)));

            // Skipped entirely for instances built from a reader, where document stays null.
            if (document != null)
            {
                if (classificationProvider.Snapshot.ClassificationTrash.IsSomeWarrant(gfv))
                {
                    // SelectSingleNode yields null when nothing matches, and the as-cast yields
                    // null for a match that is not an element. GetFioFromXml turns either case
                    // into null, which the empty check then skips.
                    var upPredFio = GetFioFromXml(document.SelectSingleNode(Paths.P1110104.SvUpPredFl) as XmlElement);
                    if (!string.IsNullOrEmpty(upPredFio))
                        propEntries.Add(new PropEntry(PropertiesMain.UpPredFio, upPredFio));
                    var svPredstFio = GetFioFromXml(document.SelectSingleNode(Paths.P1110104.PredstFl) as XmlElement);
                    if (!string.IsNullOrEmpty(svPredstFio))
                        propEntries.Add(new PropEntry(PropertiesMain.SvPredstFio, svPredstFio));

                    // InnYlPred wins over InnFlPred when both are present.
                    var inn = reader.Read(Paths.P1110104.InnYlPred) ?? reader.Read(Paths.P1110104.InnFlPred);
                    if (!string.IsNullOrEmpty(inn))
                        propEntries.Add(new PropEntry(PropertiesMain.SvPredstInn, inn));

                    var svOrgNaim = reader.Read(Paths.P1110104.SvOrgNaim);
                    if (!string.IsNullOrEmpty(svOrgNaim))
                        propEntries.Add(new PropEntry(PropertiesMain.NaimOrgUpPred, svOrgNaim));

                    // Each non-empty node becomes its own entry with value "1", keyed by
                    // PropertiesMain.PrOblPoln plus the node text; for example, texts 1 and 3 give
                    // the keys PrOblPoln+"1" and PrOblPoln+"3". Cast throws if the path matches
                    // something other than elements.
                    var prOblPolnNodes = document.SelectNodes(Paths.P1110104.PrOblPoln);
                    if (prOblPolnNodes != null)
                        foreach (var property in prOblPolnNodes
                            .Cast<XmlElement>()
                            .Where(prOblPoln => !string.IsNullOrEmpty(prOblPoln.InnerText))
                            .Select(prOblPoln => PropertiesMain.PrOblPoln + prOblPoln.InnerText))
                            propEntries.Add(new PropEntry(property, "1"));

                    propEntries.AddIfSignificant(new PropEntry(PropertiesMain.SvPredstOgrn, reader.Read(Paths.SvPredstOgrn)));
                    propEntries.AddIfSignificant(new PropEntry(PropertiesMain.SvPredstOgrnIp, reader.Read(Paths.SvPredstOgrnIp)));

                    // ReadAddress returns null when the first path has no КодРегион, and only then
                    // is the second path tried.
                    propEntries.AddIfSignificant(new PropEntry(PropertiesMain.SvPredstAdrRf, ReadAddress(Paths.P1110104.SvPredstAdrRfYl) ?? ReadAddress(Paths.P1110104.SvPredstAdrRfFl)));

                    propEntries.AddIfSignificant(new PropEntry(PropertiesMain.SvRukOrgInn, reader.Read(Paths.P1110104.SvPredstRukInn)));
                    propEntries.AddIfSignificant(new PropEntry(PropertiesMain.SvPredSvFlInn, reader.Read(Paths.P1110104.SvPredSvFlInn)));
                    propEntries.AddIfSignificant(new PropEntry(PropertiesMain.SvPredstGrazhd, reader.Read(Paths.P1110104.SvPredstGrazhd)));
                    propEntries.AddIfSignificant(new PropEntry(PropertiesMain.SvPredstDataRozhd, reader.Read(Paths.P1110104.SvPredstDataRozhd)));
                    propEntries.AddIfSignificant(new PropEntry(PropertiesMain.SvPredstRukFio, GetFio(Paths.P1110104.SvPredstRukFio)));
                    propEntries.AddIfSignificant(new PropEntry(PropertiesMain.SvPredSvFlAdrRf, ReadAddress(Paths.P1110104.SvPredSvFlAdrRf)));
                    // Identity documents are stored as "code,number" strings from ReadUdLichn;
                    // their date, issuer and issuer code are read as separate entries below.
                    propEntries.AddIfSignificant(new PropEntry(PropertiesMain.SvPredSvFlUdLichn, ReadUdLichn(Paths.P1110104.SvPredSvFlUdLichn)));
                    propEntries.AddIfSignificant(new PropEntry(PropertiesMain.SvPredstUdLichn, ReadUdLichn(Paths.P1110104.SvPredstUdLichn)));

                    propEntries.AddIfSignificant(new PropEntry(PropertiesMain.SvPredSvFlUdLichnDataDok, reader.Read(Paths.P1110104.SvPredSvFlUdLichnDataDok)));
                    propEntries.AddIfSignificant(new PropEntry(PropertiesMain.SvPredSvFlUdLichnVydDok, reader.Read(Paths.P1110104.SvPredSvFlUdLichnVydDok)));
                    propEntries.AddIfSignificant(new PropEntry(PropertiesMain.SvPredstUdLichnDataDok, reader.Read(Paths.P1110104.SvPredstUdLichnDataDok)));
                    propEntries.AddIfSignificant(new PropEntry(PropertiesMain.SvPredstUdLichnVydDoc, reader.Read(Paths.P1110104.SvPredstUdLichnVydDoc)));
                    propEntries.AddIfSignificant(new PropEntry(PropertiesMain.SvPredstUdLichnKodVydDoc, reader.Read(Paths.P1110104.SvPredstUdLichnKodVydDoc)));
                    propEntries.AddIfSignificant(new PropEntry(PropertiesMain.SvPredSvFlUdLichnKodVydDoc, reader.Read(Paths.P1110104.SvPredSvFlUdLichnKodVydDoc)));
                    propEntries.AddIfSignificant(new PropEntry(PropertiesMain.SvPredSvFlDataRozhd, reader.Read(Paths.P1110104.SvPredSvFlDataRozhd)));
                }
            }

            return propEntries;
        }

        /// <summary>
        /// Builds "Фамилия Имя" from the element's attributes and appends " Отчество" only when
        /// that attribute is non-empty. GetAttribute returns an empty string for a missing
        /// attribute, so Фамилия=A, Имя=B with no Отчество yields "A B", and an element with none
        /// of them yields "".
        /// </summary>
        private string GetFioFromXml(XmlElement fioElement)
        {
            if (fioElement == null)
                return null;
            var fio = string.Format("{0} {1}", fioElement.GetAttribute("Фамилия"), fioElement.GetAttribute("Имя"))
                      + (!string.IsNullOrEmpty(fioElement.GetAttribute("Отчество")) ? " " + fioElement.GetAttribute("Отчество") : fioElement.GetAttribute("Отчество"));
            // Trim removes the space left when Фамилия or Имя is empty; for example, " B" becomes
            // "B".
            return fio.Trim();
        }

        /// <summary>
        /// Reads the signer flag once, preferring PrPodp over PrPodpUP. The flag, possibly null,
        /// goes to both classification checks below, but its own entry is added only when
        /// non-empty.
        /// </summary>
        protected override void GetPropertiesForWarrant(HashSet<PropEntry> entries)
        {
            var trash = classificationProvider.Snapshot.ClassificationTrash;
            string priznakPodpisanta = reader.Read(Paths.PrPodp) ??
                                       reader.Read(Paths.PrPodpUP);
            if (!string.IsNullOrEmpty(priznakPodpisanta))
                entries.Add(new PropEntry(PropertiesMain.PrPodp, priznakPodpisanta));

            if (DocumentsFactory.FormWithRepresentative(trash, gfv, prPodp: priznakPodpisanta))
                entries.Add(new PropEntry(PropertiesMain.FormWithRepresentative, "true"));

            // BossName is skipped for Nds declarations and Nds2015 attachments before NeedBossName
            // is consulted. Its value is the first non-null FIO among five paths, starting with
            // the signer.
            if (!trash.IsNdsDeclaration(gfv) && !trash.IsNds2015Attachment(gfv) && trash.NeedBossName(gfv: gfv, prPodp: priznakPodpisanta))
                entries.Add(new PropEntry(PropertiesMain.BossName, GetFio(Paths.Podpisant.Fio)
                                                                   ?? GetFio("НПЮЛ/ФИО")
                                                                   ?? GetFio("НПФЛ/ФИО")
                                                                   ?? GetFio("СведФЛ1/ФИОФЛ")
                                                                   ?? GetFio("НПФЛ3/ФИОФЛ")));
        }

        /// <summary>
        /// Returns null when nodeName has no КодРегион attribute, which lets callers chain
        /// alternatives with ??. Otherwise the nine attributes are read and passed to GetAddress.
        /// </summary>
        protected string ReadAddress(string nodeName)
        {
            var regionCode = reader.Read(nodeName + "@КодРегион");
            if (regionCode == null)
                return null;
            return GetAddress(regionCode, reader.Read(nodeName + "@Индекс"), reader.Read(nodeName + "@Район"), reader.Read(nodeName + "@Город"), reader.Read(nodeName + "@НаселПункт"), reader.Read(nodeName + "@Улица"),
                              reader.Read(nodeName + "@Дом"), reader.Read(nodeName + "@Корпус"), reader.Read(nodeName + "@Кварт"));
        }

        /// <summary>
        /// Joins ten comma-separated fields: a fixed leading 643, then index, region code,
        /// district, city, locality, street, house, housing and flat. Null parts become empty, so
        /// code 77 and index 101000 alone give "643,101000,77,,,,,,,".
        /// </summary>
        protected string GetAddress(string code, string index, string district, string city, string locality, string street, string house, string housing, string flat)
        {
            if (code == null)
                return null;
            return "643," + index + "," + code + "," + district + "," + city + "," + locality + ","
                   + street + "," + house + "," + housing + "," + flat;
        }

        /// <summary>
        /// Reads КодВидДок and СерНомДок from nodeName and joins them through GetUdLichn.
        /// </summary>
        protected string ReadUdLichn(string nodeName)
        {
            var code = reader.Read(nodeName + "@КодВидДок");
            var number = reader.Read(nodeName + "@СерНомДок");
            return GetUdLichn(code, number);
        }

        /// <summary>
        /// Returns null only when both parts are missing. A single missing part leaves an empty
        /// slot, so code X with no number gives "X,".
        /// </summary>
        protected string GetUdLichn(string code, string number)
        {
            if (code == null && number == null) return null;
            return code + "," + number;
        }
    }
}
