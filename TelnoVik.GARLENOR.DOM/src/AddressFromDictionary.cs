/*
 * Validates an address value held as comma-separated fields. Once the base type's check passes,
 * the string is parsed into an Address. A list of AddressError entries is then built, first by
 * fixed rules and then by an AddressChecker. The entries are joined into one HTML message. The
 * result is an error if any entry is strict, a warning otherwise, and success when the list is
 * empty.
 */
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace TelnoVik.GARLENOR.DOM
{
    public class AddressFromDictionary : RegularExpressionType
    {
        public AddressFromDictionary(Storage.Schema.SchemaTreeNode schemaTreeNode, TypesBase typesBase)
            : base(schemaTreeNode, typesBase)
        {
        }

        /// <summary>
        /// The base check runs first and its failure is returned unchanged, so Address only parses
        /// values the base type accepted.
        /// </summary>
        protected override CheckResult EmptylessAllowValue(string value)
        {
            CheckResult result = base.EmptylessAllowValue(value);

            if (!result.Succeeded)
            {
                return result;
            }

            Address address = new Address(value);

            List<AddressError> errors = CheckAddress(address);
            if (errors.Count == 0)
            {
                return new CheckResult();
            }

            // For example, a lone warning for an empty town yields a Warning result, and adding a
            // five-character index makes it an Error.
            ErrorLevel level = ContainsStrictErrors(errors) ? ErrorLevel.Error : ErrorLevel.Warning;
            StringBuilder message = new StringBuilder();
            foreach (AddressError error in errors)
            {
                // The description and the value are HTML-encoded, because the parts are joined with <br>. A null
                // value prints as empty quotes.
                message.AppendFormat("{0} (Значение: '{1}')<br><br>", WebUtility.HtmlEncode(error.Description), WebUtility.HtmlEncode(error.Value));
            }

            return new CheckResult(message.ToString(), level);
        }

        private static bool ContainsStrictErrors(List<AddressError> errors)
        {
            return errors.Exists(e => e.ErrorLevel == ErrorLevel.Error);
        }

        /// <summary>
        /// Rules run in order and two of them return early, so an address with a country code other
        /// than "643" or with no region code never reaches the index check or the AddressChecker.
        /// </summary>
        private static List<AddressError> CheckAddress(Address address)
        {
            List<AddressError> errors = new List<AddressError>();

            // For such an address the only rule is that the region code is "00".
            if (address.CountryCode != "643")
            {
                if (address.RegionCode != "00")
                {
                    errors.Add(new AddressError("При заполнении иностранного адреса код региона должен быть равен '00'", ErrorLevel.Error, address.RegionCode));
                }
                return errors;
            }

            if (address.RegionCode == string.Empty)
            {
                errors.Add(new AddressError("Не выбран код региона", ErrorLevel.Error, null));
                return errors;
            }

            // Region codes 77 and 78 get no warning even when both fields are empty.
            if (address.Town == string.Empty && address.InhabitedLocality == string.Empty && address.RegionCode != "77" && address.RegionCode != "78")
            {
                errors.Add(new AddressError("Пустое значение города и населенного пункта", ErrorLevel.Warning, null));
            }

            // Only the length is tested, so "12345" adds an error.
            if(address.Index.Length != 6)
            {
                errors.Add(new AddressError("Индекс должен состоять из 6 цифр", ErrorLevel.Error, address.Index));
            }

            try
            {
                // Each call appends to the shared list. The level passed in makes the first four
                // checks strict and the last two warnings.
                AddressChecker checker = new AddressChecker(address.CountryCode, address.RegionCode,
                                                            address.Area, address.Town,
                                                            address.InhabitedLocality, address.Street);

                checker.CheckState(errors, ErrorLevel.Error);
                checker.CheckRegion(errors, ErrorLevel.Error);
                checker.CheckDistrict(errors, ErrorLevel.Error);
                checker.CheckTown(errors, ErrorLevel.Error);
                checker.CheckPunkt(errors, ErrorLevel.Warning);
                checker.CheckStreet(errors, ErrorLevel.Warning);
            }
            catch (System.Data.SqlClient.SqlException)
            {
                return new List<AddressError>();
            }
            catch (System.InvalidOperationException)
            {
                return new List<AddressError>();
            }

            return errors;
        }

        private class Address
        {
            /// <summary>
            /// At least ten comma-separated fields are needed, since fewer throws
            /// IndexOutOfRangeException. Fields past the tenth are ignored. Each field is trimmed,
            /// so " 643 , 123456" gives "643" and "123456".
            /// </summary>
            public Address(string address)
            {
                var parts = address.Split(',');
                for (int i = 0; i < parts.Length; i++)
                {
                    parts[i] = parts[i].Trim();
                }

                CountryCode = parts[0];
                Index = parts[1];
                RegionCode = parts[2];

                Area = parts[3];
                Town = parts[4];
                InhabitedLocality = parts[5];

                Street = parts[6];
                House = parts[7];
                Building = parts[8];
                Flat = parts[9];
            }

            public string CountryCode { get; }
            public string Index { get; }
            public string RegionCode { get; }

            public string Area { get; }
            public string Town { get; }
            public string InhabitedLocality { get; }

            public string Street { get; }
            public string House { get; }
            public string Building { get; }
            public string Flat { get; }
        }
    }
}
