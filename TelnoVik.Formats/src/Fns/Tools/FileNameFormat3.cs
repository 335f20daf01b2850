/*
 * Validates and renders file names of the form О{senderId}_{ifns}{mri}_{year}_{numberDoc}.txt and
 * parses them back. Each setter checks the length of one part, and the constructor adds the
 * INN/KPP pairing check. ToString checks the pairing again, because the setters let the pair drift
 * apart after construction. TryParse matches the regex, splits the sender id into INN and KPP, and
 * runs the constructor, turning its ArgumentException into false.
 */
using System;
using System.Text.RegularExpressions;

namespace TelnoVik.Formats.Fns.Tools
{
    public class FileNameFormat3
    {
        public FileNameFormat3(string senderInn, string senderKpp, string ifns,
            string mri, string year, string numberDoc, string senderId)
        {
            // The pairing rules need both values, so they are checked here rather than in the
            // setters: a 10-digit INN requires a 9-character KPP, and a 12-digit INN requires
            // none.
            if (string.IsNullOrEmpty(senderInn) || senderInn.Length != 10 && senderInn.Length != 12)
                throw new ArgumentException("ИНН отправителя должен состоять из 10 или 12 цифр", "senderInn");
            if (senderInn.Length == 12 && !string.IsNullOrEmpty(senderKpp))
                throw new ArgumentException("КПП отправителя-ФЛ должен быть пустым", "senderKpp");
            if (senderInn.Length == 10 && (string.IsNullOrEmpty(senderKpp) || senderKpp.Length != 9))
                throw new ArgumentException("КПП отправителя-ЮЛ должен состоять из 9 цифр", "senderKpp");

            SenderInn = senderInn;
            SenderKpp = senderKpp;
            Ifns = ifns;
            Mri = mri;
            Year = year;
            NumberDoc = numberDoc;
            // ToString writes senderId verbatim and does not rebuild it from SenderInn and
            // SenderKpp, so changing those properties later leaves the generated name unchanged.
            this.senderId = senderId;
        }

        public string SenderInn
        {
            get { return senderInn; }
            set
            {
                if (string.IsNullOrEmpty(value) || value.Length != 10 && value.Length != 12)
                    throw new ArgumentException("ИНН отправителя должен состоять из 10 или 12 цифр");
                senderInn = value;
            }
        }

        public string SenderKpp
        {
            get { return senderKpp; }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length != 9)
                    throw new ArgumentException("КПП отправителя должен отсутствовать или состоять из 9 цифр");
                // Null is stored as "", which lets ToString read SenderKpp.Length without a null
                // check.
                senderKpp = value ?? "";
            }
        }

        public string Ifns
        {
            get { return ifns; }
            set
            {
                if (value.Length != 4)
                    throw new ArgumentException("Код ИФНС должен состоять из 4 цифр");
                ifns = value;
            }
        }

        public string Mri
        {
            get { return mri; }
            set
            {
                if (value.Length != 4)
                    throw new ArgumentException("Код МРИ должен состоять из 4 цифр");
                mri = value;
            }
        }

        public string Year
        {
            get { return year; }
            set
            {
                if (value.Length != 2)
                    throw new ArgumentException("Год, за который предоставляется информация, должен состоять из двух цифр");
                year = value;
            }
        }

        public string NumberDoc
        {
            get { return numberDoc; }
            set
            {
                if (value.Length != 8)
                    throw new ArgumentException("Порядковый номер файла в отчетном году должен состоять из 8 цифр");
                numberDoc = value;
            }
        }

        public override string ToString()
        {
            // An instance built with a 10-digit INN and 9-character KPP, then given a 12-digit
            // SenderInn, still holds its KPP and throws here.
            if (SenderInn.Length == 10 && SenderKpp.Length != 9 || SenderInn.Length == 12 && SenderKpp.Length != 0)
                throw new InvalidOperationException("Нарушено соотношение длины ИНН и КПП");

            // ToString uses the Cyrillic "О"; fileNameRegex accepts it as well as the Latin "O", so a
            // generated name parses back.
            return string.Format("О{0}_{1}{2}_{3}_{4}.txt", senderId, ifns, mri, year, numberDoc);
        }

        public static bool TryParse(string fileName, out FileNameFormat3 result)
        {
            result = null;
            if (fileName == null)
                return false;
            var match = fileNameRegex.Match(fileName);
            if (!match.Success)
                return false;

            var senderId = match.Groups["senderId"].Value;
            string senderInn;
            string senderKpp = null;
            // Only the "10 digits_9 digits" branch is 20 characters long. Characters 0-9 are the
            // INN, index 10 is the underscore, and 11-19 are the KPP: "1234567890_123456789" gives
            // INN "1234567890" and KPP "123456789".
            if (senderId.Length == 20)
            {
                senderInn = senderId.Substring(0, 10);
                senderKpp = senderId.Substring(11, 9);
            }
            else
            {
                // The 12-digit branch leaves senderKpp null, which the constructor accepts for a
                // 12-digit INN and stores as "".
                senderInn = senderId;
            }

            var ifns = match.Groups["ifns"].Value;
            var mri = match.Groups["mri"].Value;
            var year = match.Groups["year"].Value;
            var numberDoc = match.Groups["numberDoc"].Value;
            try
            {
                result = new FileNameFormat3(senderInn, senderKpp, ifns, mri, year, numberDoc, senderId);
            }
            catch (ArgumentException)
            {
                return false;
            }
            return true;
        }

        private static readonly Regex fileNameRegex = new Regex("^[ОO](?<senderId>\\d{10}_\\d{9}|\\d{12})_(?<ifns>\\d{4})(?<mri>\\d{4})_(?<year>\\d{2})_(?<numberDoc>\\d{8})\\.txt$");

        private readonly string senderId;
        private string ifns;
        private string mri;
        private string numberDoc;
        private string senderInn;
        private string senderKpp;
        private string year;
    }
}
