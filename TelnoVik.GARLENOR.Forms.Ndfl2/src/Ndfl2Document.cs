using System;
using System.IO;
using System.Xml;
using TelnoVik.GARLENOR.DOM.Documents.Fns;

namespace TelnoVik.GARLENOR.Forms.Ndfl2
{
    /// <summary>
    /// What a 2-НДФЛ certificate file says about itself: the id-file parts, the tax agent, the
    /// reporting year and the number of certificates. A root with the ИдФайл attribute marks the
    /// 2006 layout (see Ndfl2Document2006), any other root the 2005 layout (Ndfl2Document2005);
    /// a file that breaks its layout gives Ndfl2DocumentException. The stream has to be seekable.
    /// </summary>
    public class Ndfl2Document
    {
        /// <summary>
        /// КНД of the 2-НДФЛ certificate.
        /// </summary>
        private const string ndfl2FormCode = "1151078";
        private const string ndfl2FormName = "2-НДФЛ";

        protected Ndfl2Document()
        {
        }

        public Ndfl2Document(Stream source)
        {
            var is2006Layout = Is2006Layout(source);
            source.Seek(0, SeekOrigin.Begin);
            Ndfl2Document document = is2006Layout ? new Ndfl2Document2006(source) : new Ndfl2Document2005(source);
            corporatePerson = document.corporatePerson;
            naturalPerson = document.naturalPerson;
            idFile = document.idFile;
            idPol = document.idPol;
            docId = document.docId;
            recordCount = document.recordCount;
            reportingYear = document.reportingYear;
            fileCreationDate = document.fileCreationDate;
        }

        public CorporatePerson CorporatePerson { get { return corporatePerson; } }
        public NaturalPerson NaturalPerson { get { return naturalPerson; } }
        /// <summary>
        /// ИдФайл without ".xml".
        /// </summary>
        public string IdFile { get { return idFile; } }
        public string IdPol { get { return idPol; } }
        public string DocId { get { return docId; } }
        public int RecordCount { get { return recordCount; } }
        public int ReportingYear { get { return reportingYear; } }
        public DateTime FileCreationDate { get { return fileCreationDate; } }
        public string FormCode { get { return ndfl2FormCode; } }

        /// <summary>
        /// An original certificate for the whole reporting year.
        /// </summary>
        public Form Form
        {
            get
            {
                var year = reportingYear >= 1 && reportingYear <= 9999 ? reportingYear : fileCreationDate.Year;
                return new Form(ndfl2FormCode, ndfl2FormName, "1", new DateTime(year, 1, 1), new DateTime(year, 12, 31));
            }
        }

        /// <summary>
        /// True when the ИНН and КПП in ИдФайл (ДОХОД_2НДФЛ_ИдПол_ИННКПП_Дата_Ид) differ from those
        /// of the tax agent in the first certificate.
        /// </summary>
        public bool InnKppDoesNotEqalsIdDoc
        {
            get
            {
                var parts = (idFile ?? "").Split('_');
                if (parts.Length < 4)
                    return true;
                var agentInnKpp = corporatePerson != null
                                      ? corporatePerson.Inn + corporatePerson.Kpp
                                      : naturalPerson != null ? naturalPerson.Inn : null;
                return !string.Equals(parts[3], agentInnKpp, StringComparison.OrdinalIgnoreCase);
            }
        }

        private static bool Is2006Layout(Stream source)
        {
            try
            {
                var reader = XmlReader.Create(source, new XmlReaderSettings {XmlResolver = null, ProhibitDtd = false});
                reader.MoveToContent();
                return reader.GetAttribute("ИдФайл") != null;
            }
            catch (XmlException exception)
            {
                throw new Ndfl2DocumentException(exception.Message, exception);
            }
        }

        protected CorporatePerson corporatePerson;
        protected NaturalPerson naturalPerson;
        protected string idFile;
        protected string idPol;
        protected string docId;
        protected int recordCount;
        protected int reportingYear;
        protected DateTime fileCreationDate;
    }
}
