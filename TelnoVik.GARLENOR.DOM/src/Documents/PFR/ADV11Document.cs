/*
 * Exposes the ADV-11 batch and insurant counts, rate codes, debt and payment tables and charged
 * amounts as read-only properties over an Adv11Data instance. PFRDocument handles the shared
 * header through CommonData. Properties read the Adv11Data fields on every call rather than
 * holding their own values, so the document reflects that instance as it stands. The nested types
 * model an amount as three decimal parts, tagged by year in a table row or by rate sign for the
 * charged total.
 */
using System;
using System.Collections;

namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    [Serializable]
    public class ADV11Document : PFRDocument
    {
        private readonly Adv11Data adv11Data;

        /// <summary>
        /// The document keeps this reference, not a snapshot of its fields; commonData goes to
        /// PFRDocument.
        /// </summary>
        internal ADV11Document(Adv11Data adv11Data, CommonData commonData)
            : base(commonData)
        {
            this.adv11Data = adv11Data;
        }

        public int QuantityOfSZVBatches {get { return adv11Data.QuantityOfSZVBatches; }}
        public int QuantityOfInsurants {get { return adv11Data.QuantityOfInsurants; }}

        public string PrimaryRateCode {get { return adv11Data.PrimaryRateCode; }}
        public string SecondaryRateCode {get { return adv11Data.SecondaryRateCode; }}

        public PaymentsTable DebtsEnd {get { return adv11Data.DebtsEnd; }}
        public PaymentsTable DebtsBeginning {get { return adv11Data.DebtsBeginning; }}
        public PaymentsTable Paid {get { return adv11Data.Paid; }}
        public ChargedRecord Charged {get { return adv11Data.Charged; }}
        public string CompositionDate { get { return adv11Data.CompositionDate; } }

        /// <summary>
        /// Read-only list of per-year rows plus a separate total. The total is not one of the list
        /// items, so Count covers rows only.
        /// </summary>
        public class PaymentsTable : ReadOnlyCollectionBase
        {
            internal PaymentsTable(ICollection payments, Payments totalRecord)
            {
                TotalRecord = totalRecord;
                // AddRange puts the element references from payments into the inner list. The
                // indexer later casts each one to PaymentsRecord, so every element must be a
                // PaymentsRecord or reading it throws InvalidCastException.
                InnerList.AddRange(payments);
            }

            public ADV11Document.PaymentsRecord this[int index]
            {
                get { return (PaymentsRecord) InnerList[index]; }
            }

            public Payments TotalRecord{get;private set;}
        }

        /// <summary>
        /// Three decimal parts of an amount; the setters are private, so the values are fixed once
        /// constructed.
        /// </summary>
        public class Payments
        {
            internal Payments(Decimal insurancePart, Decimal accumulativePart, Decimal additionalPart)
            {
                InsurancePart = insurancePart;
                AccumulativePart = accumulativePart;
                AdditionalPart = additionalPart;
            }

            public decimal InsurancePart { get; private set; }
            public decimal AccumulativePart{get;private set;}
            public decimal AdditionalPart{get;private set;}
        }

        [Serializable]
        public class PaymentsRecord : Payments
        {
            internal PaymentsRecord(Int32 year, Decimal insurancePart, Decimal accumulativePart, Decimal additionalPart)
                : base(insurancePart, accumulativePart, additionalPart)
            {
                Year = year;
            }
            
            /// <summary>
            /// Takes the three parts from an existing Payments and adds the year, so a table total
            /// can be turned into a dated row.
            /// </summary>
            internal PaymentsRecord(Int32 year, Payments payments) : this(year, payments.InsurancePart, payments.AccumulativePart, payments.AdditionalPart) {}
                
            public int Year { get; private set; }
        }

        [Serializable]
        public class ChargedRecord : Payments
        {
            internal ChargedRecord(string rateSign, Decimal insurancePart, Decimal accumulativePart, Decimal additionalPart) 
                : base(insurancePart, accumulativePart, additionalPart)
            {
                RateSign = rateSign;
            }

            /// <summary>
            /// Takes the parts from another Payments in the same way PaymentsRecord does, tagging
            /// them with a rate sign instead of a year.
            /// </summary>
            internal ChargedRecord(string rateSign, Payments payments) : this(rateSign, payments.InsurancePart, payments.AccumulativePart, payments.AdditionalPart) {}
            
            public string RateSign { get; private set; }
        }
    }
}
