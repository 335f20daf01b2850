/*
 * Collects the properties of an FNS report from a requisites reader. The stream constructor also
 * reads ИдФайл and parses it into ParsedIdFile, which supplies the sender INN/KPP and inspection
 * codes. The reader constructor leaves both unset. The taxpayer, reporting period, document kind
 * and a lazily cached set of extra properties are all derived from the same reader. Subclasses
 * reshape the output by overriding PrizVidDocName, TaxPayer, GetPropertiesForWarrant and
 * GetAdditionalProperties.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Tools;
using TelnoVik.Formats.Fns.ReportingPeriodReaders;
using TelnoVik.Formats.Fns.Tools;

namespace TelnoVik.Formats.Fns.PropertiesGetters
{
    public class PropertiesGetterF4 : PropertiesGetterInitializer, IPropertiesGetter
    {
        public PropertiesGetterF4(IClassificationProvider classificationProvider, Stream content, int gfv, AbstractReportingPeriodReader pr)
            : base(content, gfv, pr, classificationProvider.Snapshot.ClassificationTrash)
        {
            this.classificationProvider = classificationProvider;
            // Set only in this constructor; when built from a reader, idFile stays null, so the
            // IdFile entry is null and Filename becomes ".xml".
            idFile = reader.Read("ИдФайл");
            IdFile parseResult;
            // The boolean result is ignored; members that use ParsedIdFile check it for null
            // instead.
            IdFile.TryParse(idFile, out parseResult);
            ParsedIdFile = parseResult;
        }

        public PropertiesGetterF4(IClassificationProvider classificationProvider, IRequisitesReader reader, int gfv, AbstractReportingPeriodReader pr)
            : base(reader, gfv, pr)
        {
            this.classificationProvider = classificationProvider;
        }

        protected virtual string PrizVidDocName
        {
            get { return "ВидДок"; }
        }

        public virtual string PrizVidDoc
        {
            get
            {
                if(PrizVidDocName == null)
                    return "";
                var vidDocStr = reader.Read(PrizVidDocName);
                // IsCorrective treats any non-zero number as corrective, and null or non-numeric
                // text as primary.
                return IsCorrective(vidDocStr) ? "корректирующий" : "первичный";
            }
        }

        public string SenderInn
        {
            get { return ParsedIdFile == null ? null : ParsedIdFile.SenderInn; }
        }

        public string SenderKpp
        {
            // Unlike SenderInn, it returns an empty string rather than null when ИдФайл did not
            // parse.
            get { return ParsedIdFile == null ? "" : ParsedIdFile.SenderKpp; }
        }

        public IEnumerable<PropEntry> AdditionalProperties
        {
            // Built on first access and then cached, so later reads return the same set and
            // overrides run only once.
            get { return additionalProperties ?? (additionalProperties = GetAdditionalProperties()); }
        }

        public virtual TaxPayer TaxPayer
        {
            get
            {
                string inn;
                // Tried in order: legal entity, individual entrepreneur, natural person, then a
                // bare ИННФЛ; the first INN found wins, and finding none throws.
                if((inn = reader.Read("НПЮЛ@ИННЮЛ")) != null)
                    return new TaxPayer(reader.Read("НПЮЛ@НаимОрг"), inn, reader.Read("НПЮЛ@КПП"), null);
                if((inn = reader.Read("НПИП@ИННИП")) != null)
                    return new TaxPayer(GetFio("ФИОИП"), inn, null, GetFio("ФИОИП"));
                if((inn = reader.Read("НПФЛ@ИННФЛ")) != null)
                    return new TaxPayer(GetFio("ФИОФЛ"), inn, null, GetFio("ФИОФЛ"));
                if((inn = reader.Read("ИННФЛ")) != null)
                    return new TaxPayer(GetFio("ФИОФЛ"), inn, null, GetFio("ФИОФЛ"));
                throw new DocumentFormatException("Не удалось определить информацию о налогоплательщике");
            }
        }

        public DatePeriod ReportingPeriod
        {
            get { return reportingPeriodReader.Read(reader, classificationProvider.Snapshot, gfv); }
        }

        public string MriCode
        {
            get { return ParsedIdFile == null ? null : ParsedIdFile.MriCode; }
        }

        public string IfnsCode
        {
            get { return ParsedIdFile == null ? null : ParsedIdFile.IfnsCode; }
        }

        public string KodNo
        {
            get { return reader.Read("КодНО"); }
        }

        /// <summary>
        /// Absent parts format as empty strings and only the outer spaces are trimmed. With surname
        /// "A" alone the result is "A", and with surname "A" and patronymic "C" it is "A  C" with
        /// two spaces. Null comes back only when all three parts are absent, which lets the ??
        /// chains fall through to the next node.
        /// </summary>
        protected string GetFio(string nodeName)
        {
            var fam = reader.Read(string.Format("{0}@Фамилия", nodeName));
            var name = reader.Read(string.Format("{0}@Имя", nodeName));
            var otch = reader.Read(string.Format("{0}@Отчество", nodeName));
            var fio = string.Format("{0} {1} {2}", fam, name, otch).Trim();
            return fam == null && name == null && otch == null ? null : fio;
        }

        protected virtual void GetPropertiesForWarrant(HashSet<PropEntry> entries)
        {
            // A representative's personal name is preferred to an organisation name.
            var repOrgName = GetFio("СвПред/ФИОПред") ?? reader.Read("СвПред/НаимОргПред");
            if(!string.IsNullOrEmpty(repOrgName))
            {
                entries.Add(new PropEntry("RepresentativeName", repOrgName));
                entries.Add(new PropEntry("FormWithRepresentative", "true"));
            }
            // Takes the first node path that has any name part. If none does, BossName is still
            // added with a null value.
            entries.Add(new PropEntry("BossName",
                GetFio("СвРукОрг") ?? GetFio("СведРукОрг") ??
                GetFio("НПФЛ/ФИОФЛ") ?? GetFio("СведФЛ1/ФИОФЛ") ??
                GetFio("НПФЛ3/ФИОФЛ") ??
                GetFio("НПИП/ФИОИП") ?? GetFio("ФИОИП") ?? GetFio("ФИОФЛ")));
            string naimOrgUpPred = reader.Read("СвПред/НаимОргПред");
            if(!String.IsNullOrEmpty(naimOrgUpPred))
                entries.Add(new PropEntry("NaimOrgUpPred", naimOrgUpPred));
        }

        protected virtual HashSet<PropEntry> GetAdditionalProperties()
        {
            // A null year from the period reader becomes 0, and the ReportingYear entry is then
            // left out.
            var year = reportingPeriodReader.GetYear(reader, classificationProvider.Snapshot, gfv) ?? 0;
            var entries = new HashSet<PropEntry>
                {
                    new PropEntry("IdFile", idFile),
                    new PropEntry("ReportingPeriodCode", reportingPeriodReader.ReportingPeriodCode.ToString("D")),
                };
            if(year != 0)
                entries.Add(new PropEntry("ReportingYear", year.ToString()));

            if(PrizVidDocName != null)
                entries.Add(new PropEntry("CorrectionNumber", reader.Read(PrizVidDocName) ?? "0"));
            if(ParsedIdFile != null)
                entries.Add(new PropEntry("FilenamePrefix", ParsedIdFile.Prefix));
            entries.Add(new PropEntry("ContentType", "xml"));
            entries.Add(new PropEntry("Filename", idFile + ".xml"));
            entries.Add(new PropEntry("IsLikvidation", IsLikvidation() ? "true" : "false"));
            // Lets subclasses add or replace the representative and boss entries before the sender
            // contact entries.
            GetPropertiesForWarrant(entries);
            // These optional sender details are added only when present.
            entries.AddIfSignificant(new PropEntry("dolzhnOtpr", reader.Read("ИдОтпр@ДолжОтв")));
            entries.AddIfSignificant(new PropEntry("phone", reader.Read("ИдОтпр@Тлф")));
            entries.AddIfSignificant(new PropEntry("email", reader.Read("ИдОтпр@E-mail")));
            entries.AddIfSignificant(new PropEntry("fioOtpr", GetFio("ИдОтпр/ФИООтв")));
            entries.AddIfSignificant(new PropEntry("naimDocUpPred", reader.Read("СвПред@НаимДокПред")));
            return entries;
        }

        protected bool IsLikvidation()
        {
            var reportingPeriodCode = reportingPeriodReader.ReportingPeriodCode;
            // Decides liquidation from the format number and the reporting period code, using the
            // classification snapshot's period code rules.
            return classificationProvider.Snapshot.PeriodCodesHelper.IsLiquidation(gfv, reportingPeriodCode.ToString());
        }

        protected static bool IsCorrective(string vidDocStr)
        {
            int codeId;
            if(Int32.TryParse(vidDocStr, out codeId))
                return codeId != 0;
            return false;
        }

        protected readonly IClassificationProvider classificationProvider;
        protected readonly string idFile;
        protected readonly IdFile ParsedIdFile;
        /// <summary>
        /// Cache for AdditionalProperties; it stays null until first access.
        /// </summary>
        protected HashSet<PropEntry> additionalProperties;
    }
}
