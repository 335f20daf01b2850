/*
 * Mutable field bag behind ADV11Document. Whatever is stored in these fields is what the
 * document's properties return, since the document reads them on every access.
 */
using System;

namespace TelnoVik.GARLENOR.DOM.Documents.PFR {
    internal class Adv11Data {
        public Int32 QuantityOfSZVBatches;
        public Int32 QuantityOfInsurants;

        public string PrimaryRateCode;
        public string SecondaryRateCode;

        public ADV11Document.PaymentsTable DebtsEnd;
        public ADV11Document.PaymentsTable DebtsBeginning;
        public ADV11Document.PaymentsTable Paid;
        public ADV11Document.ChargedRecord Charged;
        public string CompositionDate;
    }
}
