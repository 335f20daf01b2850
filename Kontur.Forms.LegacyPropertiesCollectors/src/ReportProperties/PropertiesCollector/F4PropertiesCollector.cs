/*
 * Collects properties from an XML form read through XmlRequisiteReaderLegacy, using FnsHelper.
 * Collect first splits ИдФайл into its parts. It then stores payer, sender, head and
 * representative details, and finally reporting-period data. The period source is chosen by gfv:
 * 100501 derives its period from a date, while every other value reads year and period directly.
 */
using System;
using System.Globalization;
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.DataLoad;
using Kontur.FormsClassification;
using Kontur.FormsClassification.Core;
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    public class F4PropertiesCollector : XmlPropertiesCollector
    {
        /// <summary>
        /// ru-RU culture, so a date written as dd.MM.yyyy parses day-first.
        /// </summary>
        private readonly CultureInfo russianCultureInfo = CultureInfo.GetCultureInfo("ru-RU");
        public F4PropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot) : base(gfv, classificationSnapshot)
        {
            helper = new FnsHelper(classificationSnapshot);
        }

        protected override void Collect(XmlRequisiteReaderLegacy reader)
        {
            AddPropertiesFromIdFile(reader);

            // Prefers ФИОИП under НПИП over ФИОФЛ under НПФЛ, with name parts joined by a space;
            // the result also stands in for a missing organisation name.
            string fioFl = reader.ReadFio("НПИП/ФИОИП", " ") ?? reader.ReadFio("НПФЛ/ФИОФЛ", " ");

            string naimOrg = reader.Read("НПЮЛ@НаимОрг") ?? fioFl;
            AddPayerProperties(reader.Read("НПЮЛ@ИННЮЛ"), reader.Read("ИННФЛ") ?? reader.Read("ИННИП"), reader.Read("КПП"), naimOrg);

            AddProperty("dolzhnOtpr", reader.Read("ИдОтпр@ДолжОтв"));
            AddProperty("phone", reader.Read("ИдОтпр@Тлф"));
            AddProperty("email", reader.Read("ИдОтпр@E-mail"));
            AddProperty("fioOtpr", reader.ReadFio("ИдОтпр/ФИООтв", " "));
            AddProperty("fioRuk", reader.ReadFio("НПЮЛ/СвРукОрг", " "));
            AddProperty("naimDocUpPred",reader.Read("СвПред@НаимДокПред"));
            AddProperty("fioPred",reader.ReadFio("СвПред/ФИОПред", " "));
            AddProperty("fioFl", fioFl);
            // True only when the classification gives this gfv the default ContentType value;
            // bool.ToString yields "True" or "False", lower-cased here.
            var mriCodeProvidedByForm =
                classificationSnapshot.ClassificationTrash.GetContentType(gfv) == default(ContentType);
            AddProperty("mriCodeProvidedByForm", mriCodeProvidedByForm.ToString().ToLower());

            AddProperty("IdFile", reader.Read("ИдФайл"));

            // gfv 100501 takes its period from ДатаСредСпЧисл; every other gfv uses ГодПериодОтч
            // and ПериодОтч.
            switch (gfv)
            {
                case 100501:
                    AddMeanAccProperties(reader.Read("ВидДок"), reader.Read("ДатаСредСпЧисл"));
                    break;
                default:
                    AddReportProperties(reader.Read("ВидДок"), reader.Read("ГодПериодОтч"),
                                        reader.Read("ПериодОтч"), null, null, null);
                    break;
            }

            AddProperty("naimOrgUpPred", reader.Read("СвПред/НаимОргПред"));
            // The first path that yields a name is used, starting with СвРукОрг and ending with a
            // bare ФИОФЛ.
            AddProperty("BossName", 
                reader.ReadFio("СвРукОрг", " ") ??
                reader.ReadFio("СведРукОрг", " ") ?? 
                reader.ReadFio("НПФЛ/ФИОФЛ", " ") ??
                reader.ReadFio("СведФЛ1/ФИОФЛ", " ") ??
                reader.ReadFio("НПФЛ3/ФИОФЛ", " ") ??
                reader.ReadFio("НПИП/ФИОИП", " ") ??
                reader.ReadFio("ФИОИП", " ") ??
                reader.ReadFio("ФИОФЛ", " "));
        }

        /// <summary>
        /// FnsHelper.ParseIdFile splits ИдФайл according to gfv into the out values below.
        /// idPolFromIdFile is stored under two names, and the parsed idFile becomes
        /// CorrectFileName.
        /// </summary>
        protected void AddPropertiesFromIdFile(XmlRequisiteReaderLegacy reader)
        {
            string idFilePrefix;
            string idPolFromIdFile;
            string mriCode;
            string idFile;
            string senderINN;
            string senderKPP;
            string idFileRemainder;
            FnsHelper.ParseIdFile(gfv, reader.Read("ИдФайл"), out idFilePrefix, out idPolFromIdFile, 
                out mriCode, out idFile, out senderINN, out senderKPP, out idFileRemainder);
            AddProperty("IdFilePrefix", idFilePrefix);
            AddProperty("idPolFromIdFile", idPolFromIdFile);
            AddProperty("CorrectFileName", idFile);
            AddProperty("IDPol", idPolFromIdFile);
            AddProperty("MriCode", mriCode);
            AddProperty("senderInn", senderINN);
            AddProperty("senderKpp", senderKPP);
        }

        /// <summary>
        /// Maps a date to the month before it. A date in month M &gt; 1 of year Y gives period M−1
        /// as two digits and year Y, so a March date gives "02" and Y. A January date gives year
        /// Y−1 and no period. An unparseable date, or one in year 1, leaves both null.
        /// </summary>
        private void AddMeanAccProperties(string vidDoc, string date)
        {
            string periodCode = null;
            string period = null;
            DateTime dt;
            if (DateTime.TryParse(date, russianCultureInfo, DateTimeStyles.None, out dt) && dt.Year != 1)
            {
                if (dt.Month == 1)
                {
                    periodCode = (dt.Year-1).ToString("0000");
                }
                else
                {
                    period = (dt.Month-1).ToString("00");
                    periodCode = dt.Year.ToString("0000");
                }
            }
            // periodCode holds a four-digit year and goes in the position the default branch fills
            // with ГодПериодОтч.
            AddReportProperties(vidDoc, periodCode, period, null, null, null);
        }
    }
}
