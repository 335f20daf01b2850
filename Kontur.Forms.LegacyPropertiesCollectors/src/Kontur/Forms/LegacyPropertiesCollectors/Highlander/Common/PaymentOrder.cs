/*
 * Holds one payment order's period data, a list of payment lines and a running decimal total, and
 * round-trips through Json.NET. AddPaymentInfos appends lines and adds their parsed sums to the
 * total. CollapsePaymentOrderDate then merges lines that share KBK and OKTMO. Sums travel as
 * invariant-culture strings and are parsed to decimal only for arithmetic.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.Common
{
    internal class PaymentOrder
    {
        private decimal sum;

        public const string PropertyName = "paymentOrderJson";

        public PaymentOrder(string period, string date, string year, string periodCode)
        {
            Period = period;
            Date = date;
            Year = year;
            PeriodCode = periodCode;
            PaymentInfos = new List<PaymentOrderData>();
        }

        public string PeriodCode { get; }

        public string Year { get; }

        /// <summary>
        /// This is the only serialized view of the private total. On deserialization the setter
        /// parses the string, and text that fails to parse sets the total to 0.
        /// </summary>
        [JsonProperty]
        public string Sum
        {
            get { return sum.ToString(CultureInfo.InvariantCulture); }
            private set { decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out sum); }
        }

        public string Period { get; }

        public string Date { get; }

        public List<PaymentOrderData> PaymentInfos { get; private set; }

        public void AddPaymentInfos(List<PaymentOrderData> paymentInfos)
        {
            PaymentInfos.AddRange(paymentInfos);
            // Unparsable or null line sums count as 0; for example, "100.50" and "abc" add 100.50
            // to the total. The list stores the caller's objects, not copies.
            var decimalSums = paymentInfos.Select(p =>
            {
                decimal d;
                decimal.TryParse(p.Sum, NumberStyles.Number, CultureInfo.InvariantCulture, out d);
                return d;
            });
            sum += decimalSums.Sum();
        }

        /// <summary>
        /// Keeps the first line for each KBK/OKTMO pair in first-seen order and adds the sums of
        /// later matching lines into that first object, mutating it. For example,
        /// (A,X,"10"),(A,X,"5.5"),(B,X,"1") becomes (A,X,"15.5"),(B,X,"1"). The private total is
        /// left as it was.
        /// </summary>
        public void CollapsePaymentOrderDate()
        {
            var collapsedPaymentInfos = new List<PaymentOrderData>();
            foreach (var payment in PaymentInfos)
            {
                var existingPayments = collapsedPaymentInfos.Where(p => p.KBK == payment.KBK && p.OKTMO == payment.OKTMO).ToList();
                if (!existingPayments.Any())
                {
                    collapsedPaymentInfos.Add(payment);
                    continue;
                }
                // Single cannot fail here, because the collapsed list holds at most one entry per
                // pair.
                var existingPayment = existingPayments.Single();
                decimal paymentSum;
                decimal.TryParse(payment.Sum, NumberStyles.Number, CultureInfo.InvariantCulture, out paymentSum);
                decimal existingSum;
                decimal.TryParse(existingPayment.Sum, NumberStyles.Number, CultureInfo.InvariantCulture, out existingSum);
                existingPayment.Sum = (existingSum + paymentSum).ToString(CultureInfo.InvariantCulture);
            }
            PaymentInfos = collapsedPaymentInfos;
        }

        public static PaymentOrder Deserialize(string serializedPaymentData)
        {
            return JsonConvert.DeserializeObject<PaymentOrder>(serializedPaymentData);
        }
    }

    internal class PaymentOrderData
    {
        public string KBK { get; set; }

        public string OKTMO { get; set; }

        public string Sum { get; set; }

        /// <summary>
        /// Shallow copy. Since every property is a string, setting a property on the copy leaves
        /// the original untouched.
        /// </summary>
        public PaymentOrderData Clone()
        {
            return (PaymentOrderData)MemberwiseClone();
        }

        public override string ToString()
        {
            return "KBK=" + KBK + ", OKTMO=" + OKTMO + ", Sum=" + Sum;
        }
    }
}
