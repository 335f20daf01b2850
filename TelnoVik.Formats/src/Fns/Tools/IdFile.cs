/*
 * Holds the validated parts of a file identifier and delegates both text forms to parsers. Each
 * setter checks one part, and the constructor adds the INN/KPP pairing check. ToString hands the
 * instance to its own ParserIdFile. The static TryParse and Parse take the first parser in a fixed
 * list whose IsMatch accepts the string and let it build the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelnoVik.Formats.Fns.Tools
{
    public class IdFile
    {
        /// <summary>
        /// Uses a new DefaultIdFileParser, so ToString produces the default underscore-separated
        /// layout.
        /// </summary>
        public IdFile(string prefix, string mriCode, string ifnsCode, string senderInn, string senderKpp,
            string date, string guid, string guid2 = null)
            : this(prefix, mriCode, ifnsCode, senderInn, senderKpp, date, guid, guid2, new DefaultIdFileParser())
        {
        }

        /// <summary>
        /// Takes a caller-chosen parser for ToString and leaves Guid2 null.
        /// </summary>
        public IdFile(string prefix, string mriCode, string ifnsCode, string senderInn, string senderKpp,
            string date, string guid, IIdFileParser parserIdFile)
            : this(prefix, mriCode, ifnsCode, senderInn, senderKpp, date, guid, null, parserIdFile)
        {
        }

        public IdFile(string prefix, string mriCode, string ifnsCode, string senderInn, string senderKpp,
            string date, string guid, string guid2, IIdFileParser parserIdFile)
        {
            if (string.IsNullOrEmpty(senderInn) || senderInn.Length != 10 && senderInn.Length != 12)
                throw new ArgumentException("ИНН отправителя должен состоять из 10 или 12 цифр", "senderInn");
            if (senderInn.Length == 12 && !string.IsNullOrEmpty(senderKpp))
                throw new ArgumentException("КПП отправителя-ФЛ должен быть пустым", "senderKpp");
            if (senderInn.Length == 10 && (string.IsNullOrEmpty(senderKpp) || senderKpp.Length != 9))
                throw new ArgumentException("КПП отправителя-ЮЛ должен состоять из 9 цифр", "senderKpp");

            Prefix = prefix;
            MriCode = mriCode;
            IfnsCode = ifnsCode;
            SenderInn = senderInn;
            SenderKpp = senderKpp;
            Date = date;
            Guid = guid;
            Guid2 = guid2;
            ParserIdFile = parserIdFile;
        }

        public string Prefix
        {
            get { return prefix; }
            set
            {
                if (string.IsNullOrEmpty(value))
                    throw new ArgumentException("Префикс не может быть пустым");
                prefix = value;
            }
        }

        public string MriCode
        {
            get { return mriCode; }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length != 4)
                    throw new ArgumentException("Код МРИ должен состоять из четырёх цифр или быть пустым");
                // Empty is allowed and null is stored as "", which DefaultIdFileParser renders
                // with no MRI segment.
                mriCode = value ?? "";
            }
        }

        public string IfnsCode
        {
            get { return ifnsCode; }
            set
            {
                if (string.IsNullOrEmpty(value) || value.Length != 4)
                    throw new ArgumentException("Код ИФНС должен состоять из четырёх цифр");
                ifnsCode = value;
            }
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
            // Only a 10-digit INN exposes the stored KPP. For a 12-digit INN the getter returns ""
            // even if a KPP was stored, and switching SenderInn back to 10 digits exposes it
            // again.
            get { return SenderInn.Length == 10 ? senderKpp : string.Empty; }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length != 9)
                    throw new ArgumentException("КПП отправителя должен быть пуст или состоять из 9 цифр");
                senderKpp = value ?? "";
            }
        }

        public string Date
        {
            get { return date; }
            set
            {
                if (string.IsNullOrEmpty(value) || value.Length != 8)
                    throw new ArgumentException("Дата формирования файла должна состоять из 8 цифр");
                date = value;
            }
        }

        public string Guid
        {
            get { return guid; }
            set
            {
                if (string.IsNullOrEmpty(value) || value.Length > 36)
                    throw new ArgumentException("Уникальный идентификатор должен состоять из 1-36 знаков");
                guid = value;
            }
        }

        public string Guid2
        {
            get { return guid2; }
            set
            {
                // Unlike MriCode, null or "" is stored unchanged; only values longer than 36
                // characters are rejected.
                if (!string.IsNullOrEmpty(value) && value.Length > 36)
                    throw new ArgumentException("Уникальный идентификатор должен состоять из 1-36 знаков");
                guid2 = value;
            }
        }

        public IIdFileParser ParserIdFile { get; }

        public static bool TryParse(string idFile, out IdFile result)
        {
            result = null;
            // List order decides ties, so a string both parsers match goes to DefaultIdFileParser.
            // When none matches, result stays null and false is returned.
            var parser = parsers.FirstOrDefault(p => p.IsMatch(idFile));
            return parser != null && parser.TryParse(idFile, out result);
        }

        /// <summary>
        /// Does not throw on bad input: the TryParse outcome is discarded and result is returned,
        /// which is null when no parser matches.
        /// </summary>
        public static IdFile Parse(string idFile)
        {
            IdFile result;
            TryParse(idFile, out result);
            return result;
        }

        public override string ToString()
        {
            return ParserIdFile.ToString(this);
        }

        /// <summary>
        /// Static and shared by every TryParse and Parse call; a format is recognised only once its
        /// parser is listed here.
        /// </summary>
        private static readonly List<IIdFileParser> parsers = new List<IIdFileParser>
        {
            new DefaultIdFileParser(),
            new JournalAccountInvoiceIdFileParser(),
        };

        private string date;
        private string guid;
        private string guid2;
        private string ifnsCode;
        private string mriCode;
        private string prefix;
        private string senderInn;
        private string senderKpp;
    }
}
