/*
 * Collects the header facts of a parsed Ndfl2Document into a PropertiesCollection keyed by fixed
 * English names. Build first copies the values into fields and then creates the collection from
 * them, so the two private steps must run in that order.
 */
using System;
using System.Globalization;
using System.IO;

using TelnoVik.GARLENOR.DOM;

namespace TelnoVik.GARLENOR.Forms.Ndfl2
{
    public class Ndfl2DocumentProperties
    {
        /// <summary>
        /// Parses the file again from disk. The stream is closed once the collection is built.
        /// </summary>
        public PropertiesCollection Build(FileInfo reportFileInfo)
        {
            using (FileStream fileStream = reportFileInfo.OpenRead())
            {
                var ndfl2Document = new Ndfl2Document(fileStream);
                return Build(ndfl2Document);
            }
        }

        internal PropertiesCollection Build(Ndfl2Document ndfl2Document)
        {
            // A null document, as after a syntax failure in Loader, gives an empty collection
            // instead of an error.
            if (ndfl2Document == null)
                return new PropertiesCollection();
            LoadNdfl2DocumentProperties(ndfl2Document);
            return BuildNdfl2DocumentProperties();
        }

        private PropertiesCollection BuildNdfl2DocumentProperties()
        {
            // The description reads e.g. "X (справок: 3)" for a form named X with 3 records. The
            // date is formatted day.month.year with the invariant culture, whatever the current
            // thread culture.
            var documentPropertyCollection = new PropertiesCollection
                {
                    {"AccountDescription", string.Format("{0} (справок: {1})", formName, recordCount)},
                    {"ReportingYear", reportingYear.ToString()},
                    {"FormName", formName},
                    {"FormCode", formCode},
                    {"IDPol", идПол},
                    {"INN", инн},
                    {"KPP", кпп},
                    {"NDFL2Date", fileCreationDate.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture)},
                    {"NDFL2Guid", docId},
                    {"NDFL2FileName", fileName},
                    {"RecordCount", recordCount.ToString()},
                    {"TypeInf", @"ДОХОД"}
                };
            return documentPropertyCollection;
        }

        private void LoadNdfl2DocumentProperties(Ndfl2Document ndfl2Document)
        {
            docId = ndfl2Document.DocId;
            fileCreationDate = ndfl2Document.FileCreationDate;
            идПол = ndfl2Document.IdPol;
            // With neither sender present, ИНН and КПП keep their previous values, which are null
            // on a new instance.
            if (ndfl2Document.CorporatePerson != null)
            {
                инн = ndfl2Document.CorporatePerson.Inn;
                кпп = ndfl2Document.CorporatePerson.Kpp;
            }
            else if (ndfl2Document.NaturalPerson != null)
            {
                инн = ndfl2Document.NaturalPerson.Inn;
                // A NaturalPerson has no КПП, so an empty string is stored.
                кпп = string.Empty;
            }
            recordCount = ndfl2Document.RecordCount;
            formName = ndfl2Document.Form.Name;
            formCode = ndfl2Document.FormCode;
            reportingYear = ndfl2Document.ReportingYear;
            // ParseIdFile strips the .xml suffix from ИдФайл, so it is added back here in lower
            // case.
            fileName = ndfl2Document.IdFile + ".xml";
        }

        #region DocumentProperties

        private string docId;
        private DateTime fileCreationDate;
        private string fileName;
        private string formName;
        private string formCode;
        private int recordCount;
        private string идПол;
        private string инн;
        private string кпп;
        private int reportingYear;

        #endregion
    }
}
