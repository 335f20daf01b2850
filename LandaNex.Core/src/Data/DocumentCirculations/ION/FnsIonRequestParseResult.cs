/*
 * Holds the fields read from an ION request in either the new or the old document layout, so later
 * code can treat both alike. Each constructor rejects a null argument and then fills every field
 * once through its own Init method. The setters are private, so a result does not change after
 * construction. The new layout takes its request format from the forms classification and keeps
 * the territorial office code. The old layout is always marked Old and carries no such code, which
 * is why MriCode guards on the format.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
    /// <summary>
    /// Результат разбора документа "Запрос для передачи в ИОН". Не зависит от формата документа.
    /// </summary>
    public class FnsIonRequestParseResult
    {
        /// <summary>
        /// Backing field for MriCode: set from the document in the new layout, null in the old one.
        /// </summary>
        private string mriCode;

        public FnsIonRequestParseResult(LandaNexIonDocument ionDocument, IFormsClassification formsClassification)
        {
            if (ionDocument == null)
                throw new ArgumentNullException("ionDocument");
            if (formsClassification == null)
                throw new ArgumentNullException("formsClassification");
            InitFromRequestNew(ionDocument, formsClassification);
        }

        public FnsIonRequestParseResult(LandaNexIonDocumentOld ionDocumentOld)
        {
            if (ionDocumentOld == null)
                throw new ArgumentNullException("ionDocumentOld");
            InitFromRequestOld(ionDocumentOld);
        }

        /// <summary>
        /// Compares INNs only and ignores the KPP, so a payer and a sender with the same INN but
        /// different KPPs still count as compatible.
        /// </summary>
        public bool IsCompatibleTaxPayerInn { get { return TaxPayerInnKpp.Inn == SenderInnKpp.Inn; } }

        public IonRequestFormat RequestFormat { get; private set; }

        public DateTime CreateDate { get; private set; }

        /// <summary>
        /// ИНН и КПП плательщика. ИНН никогда не пустой, а КПП заполненый только в случае, если запрос имеет отношение к ЮЛ.
        /// </summary>
        public InnKpp TaxPayerInnKpp { get; private set; }

        /// <summary>
        /// ИНН и КПП отправителя. ИНН никогда не пустой, а КПП заполненый только если это отправитель из 2-ГТ5 версии 5.08.
        /// </summary>
        public InnKpp SenderInnKpp { get; private set; }

        public string IfnsCode { get; private set; }

        public int Gfv { get; private set; }

        /// <summary>
        /// Код территориального органа ФНС, в который направляется запрос
        /// </summary>
        public string MriCode
        {
            get
            {
                // The check looks at RequestFormat, not at which constructor ran. A new-layout
                // request that the classification reports as Old therefore also throws here.
                if (RequestFormat == IonRequestFormat.Old)
                    throw new FieldAccessException("Вызов свойства неактуален для запросов ИОН старого формата.");
                return mriCode;
            }
        }

        /// <summary>
        /// Kept as text because the old layout's file id is converted with ToString, while the new
        /// layout's is copied as it is.
        /// </summary>
        public string FileId { get; private set; }

        public DateTime BeginPeriod { get; private set; }

        public DateTime EndPeriod { get; private set; }

        public string OrganizationTitle { get; private set; }

        /// <summary>
        /// R - xml, C - печатный вариант документа
        /// </summary>
        public string ResponseFormat { get; private set; }

        /// <summary>
        /// Код запрашиваемой информации
        /// </summary>
        public int ServiceId { get; private set; }
        
        /// <summary>
        /// Запрашиваемая информация
        /// </summary>
        public string ServiceDescription { get; private set; }

        private void InitFromRequestNew(LandaNexIonDocument ionDocument, IFormsClassification formsClassification)
        {
            Gfv = ionDocument.Gfv;
            IfnsCode = ionDocument.IfnsCode;
            mriCode = ionDocument.MriCode;
            // The new layout takes the sender from SenderInside; the old layout takes it from
            // Sender.
            TaxPayerInnKpp = new InnKpp(ionDocument.TaxPayer.Inn, ionDocument.TaxPayer.Kpp);
            SenderInnKpp = new InnKpp(ionDocument.SenderInside.Inn, ionDocument.SenderInside.Kpp);
            OrganizationTitle = ionDocument.TaxPayer.FullName;
            ServiceDescription = ionDocument.ServiceDescription;
            ServiceId = ionDocument.ServiceId;
            ResponseFormat = ionDocument.ResponseFormat;
            BeginPeriod = ionDocument.Period.Begin;
            EndPeriod = ionDocument.Period.End;
            FileId = ionDocument.FileId;
            CreateDate = ionDocument.CreateDate;
            // Set last and decided by the classification from the parsed document, not fixed by
            // the layout.
            RequestFormat = formsClassification.GetIonRequestFormat(ionDocument);
        }

        private void InitFromRequestOld(LandaNexIonDocumentOld ionDocumentOld)
        {
            Gfv = ionDocumentOld.Gfv;
            IfnsCode = ionDocumentOld.IfnsCode;
            // Explicitly null, because the old layout has no territorial office code to take.
            mriCode = null;
            TaxPayerInnKpp = new InnKpp(ionDocumentOld.TaxPayer.Inn, ionDocumentOld.TaxPayer.Kpp);
            SenderInnKpp = new InnKpp(ionDocumentOld.Sender.Inn, ionDocumentOld.Sender.Kpp);
            OrganizationTitle = ionDocumentOld.TaxPayer.FullName;
            ServiceDescription = ionDocumentOld.ServiceDescription;
            ServiceId = ionDocumentOld.ServiceId;
            ResponseFormat = ionDocumentOld.ResponseFormat;
            BeginPeriod = ionDocumentOld.Period.Begin;
            EndPeriod = ionDocumentOld.Period.End;
            FileId = ionDocumentOld.FileId.ToString();
            CreateDate = ionDocumentOld.CreateDate;
            // The old layout is marked Old without asking the classification.
            RequestFormat = IonRequestFormat.Old;
        }
    }
}
