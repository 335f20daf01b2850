/*
 * Validates and renders 33-character document identifiers and parses them back. Each identifier is
 * a 21-character sender id, a 4-digit year and an 8-digit number. The sender id is either a
 * 10-digit INN, "**" and a 9-character KPP, or a 12-digit INN followed by nine asterisks. The
 * constructor checks the INN/KPP pairing, each setter checks the length of one part, and ToString
 * rechecks the pairing because the setters can break it.
 */
using System;
using System.Text.RegularExpressions;

namespace TelnoVik.Formats.Fns.Tools
{
    public class IdDocFormat3
    {
        public IdDocFormat3(string payerInn, string payerKpp, string year, string numberDoc)
        {
            if (string.IsNullOrEmpty(payerInn) || payerInn.Length != 10 && payerInn.Length != 12)
                throw new ArgumentException("ИНН налогоплательщика должен состоять из 10 или 12 цифр", "payerInn");
            if (payerInn.Length == 12 && !string.IsNullOrEmpty(payerKpp))
                throw new ArgumentException("КПП налогоплательщика-ФЛ должен быть пустым", "payerKpp");
            if (payerInn.Length == 10 && (string.IsNullOrEmpty(payerKpp) || payerKpp.Length != 9))
                throw new ArgumentException("КПП налогоплательщика-ЮЛ должен состоять из 9 цифр", "payerKpp");

            PayerInn = payerInn;
            PayerKpp = payerKpp;
            Year = year;
            NumberDoc = numberDoc;
        }

        public string NumberDoc
        {
            get { return numberDoc; }
            set
            {
                if (string.IsNullOrEmpty(value) || value.Length != 8)
                    throw new ArgumentException("Номер документа должен состоять из 8 цифр");
                numberDoc = value;
            }
        }

        public string Year
        {
            get { return year; }
            set
            {
                if (string.IsNullOrEmpty(value) || value.Length != 4)
                    throw new ArgumentException("В идентификаторе файла должен быть указан год");
                year = value;
            }
        }

        public string PayerInn
        {
            get { return payerInn; }
            set
            {
                if (string.IsNullOrEmpty(value) || value.Length != 10 && value.Length != 12)
                    throw new ArgumentException("ИНН налогоплательщика должен состоять из 10 или 12 цифр");
                payerInn = value;
            }
        }

        public string PayerKpp
        {
            get { return payerKpp; }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length != 9)
                    throw new ArgumentException("КПП налогоплательщика должен отсутствовать или состоять из 9 цифр");
                // Null is stored as "", so ToString can read PayerKpp.Length without a null check.
                payerKpp = value ?? "";
            }
        }

        public static bool TryParse(string idDoc, out IdDocFormat3 result)
        {
            result = null;
            if (idDoc == null)
                return false;
            var match = idDocRegex.Match(idDoc);
            if (!match.Success)
                return false;

            const int innLength = 12;
            const int kppLength = 9;
            var senderId = match.Groups["senderId"].Value;
            // Both sender-id forms are 21 characters, so the code cuts the first 12 and next 9
            // uniformly and sorts them out below. "1234567890**123456789" yields "1234567890**"
            // and "123456789", while a 12-digit INN yields the INN and "*********".
            var payerInn = senderId.Substring(0, innLength);
            var payerKpp = senderId.Substring(innLength, kppLength);
            // A trailing "**" marks the 10-digit form, so the INN is trimmed to 10 digits and the
            // KPP kept; otherwise the nine asterisks are dropped by nulling the KPP.
            if (payerInn.EndsWith("**"))
                payerInn = payerInn.Substring(0, 10);
            else
                payerKpp = null;
            var year = match.Groups["year"].Value;
            var numberDoc = match.Groups["numberDoc"].Value;
            try
            {
                // Setter or pairing rejections raise ArgumentException, which becomes a failed
                // parse instead of propagating.
                result = new IdDocFormat3(payerInn, payerKpp, year, numberDoc);
            }
            catch (ArgumentException)
            {
                return false;
            }
            return true;
        }

        public override string ToString()
        {
            if (PayerInn.Length == 10 && PayerKpp.Length != 9 || PayerInn.Length == 12 && PayerKpp.Length != 0)
                throw new InvalidOperationException("Нарушено соотношение длины ИНН и КПП");

            // Inverse of TryParse: a 12-digit INN is padded with nine asterisks, and a 10-digit
            // one is joined to its KPP by "**", so both forms come out 21 characters long.
            var senderId = payerInn.Length == 12
                               ? string.Format("{0}*********", payerInn)
                               : string.Format("{0}**{1}", payerInn, payerKpp);
            return string.Format("{0}{1}{2}", senderId, Year, NumberDoc);
        }

        private static readonly Regex idDocRegex = new Regex(@"^(?<senderId>\d{10}\*{2}[0-9A-Fa-f]{9}|\d{12}\*{9})(?<year>\d{4})(?<numberDoc>\d{8})$");

        private string numberDoc;
        private string payerInn;
        private string payerKpp;
        private string year;
    }
}
