/*
 * Checks postal addresses built either from a data tree node's child elements or from a
 * comma-separated string. Each public entry point turns AddressError items into CheckResult items,
 * and returns a single default CheckResult when there are none, so callers always get a non-empty
 * list. Malformed index or region code are errors; AddressChecker lookups for region, district,
 * town, locality and street add warnings. The "2" variants can also require a non-empty address
 * and run an extra town-and-locality check. SqlException or InvalidOperationException during
 * lookups discards every collected error.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

using TelnoVik.GARLENOR.DOM.Configuration;
using TelnoVik.GARLENOR.DOM.Helpers;

namespace TelnoVik.GARLENOR.DOM
{
	public static class NewAddress
	{
		public static List<CheckResult> CheckAddressNode(DataTreeNode dataTreeNode)
		{
			List<CheckResult> results = new List<CheckResult>();
			// Children missing from the node become empty strings, so a node with none of the
			// address children is treated as empty.
			List<AddressError> errors = AddressCheck(new Address(dataTreeNode));
			if (errors.Count == 0)
			{
				results.Add(new CheckResult());
				return results;
			}
			foreach (AddressError error in errors)
				results.Add(new CheckResult(error.Description, error.Value, error.ErrorLevel));
			return results;
		}

		public static List<CheckResult> CheckAddressNode2(DataTreeNode dataTreeNode, bool addressMustBeNotEmpty)
		{
			List<CheckResult> results = new List<CheckResult>();
			// Differs from CheckAddressNode only by calling AddressCheck2 with the emptiness flag.
			List<AddressError> errors = AddressCheck2(new Address(dataTreeNode), addressMustBeNotEmpty);
			if (errors.Count == 0)
			{
				results.Add(new CheckResult());
				return results;
			}
			foreach (AddressError error in errors)
				results.Add(new CheckResult(error.Description, error.Value, error.ErrorLevel));
			return results;
		}

		public static List<CheckResult> CheckAddressValue(string value)
		{
			List<CheckResult> results = new List<CheckResult>();
			// The Address string constructor throws ArgumentException unless the text has 9 or 10
			// comma-separated parts; nothing here catches it.
			List<AddressError> errors = AddressCheck(new Address(value));
			if (errors.Count == 0)
			{
				results.Add(new CheckResult());
				return results;
			}
			foreach (AddressError error in errors)
				results.Add(new CheckResult(error.Description, error.Value, error.ErrorLevel));
			return results;
		}

		public static List<CheckResult> CheckAddressValue2(string value, bool addressMustBeNotEmpty)
		{
			List<CheckResult> results = new List<CheckResult>();
			List<AddressError> errors = AddressCheck2(new Address(value), addressMustBeNotEmpty);
			if (errors.Count == 0)
			{
				results.Add(new CheckResult());
				return results;
			}
			foreach (AddressError error in errors)
				results.Add(new CheckResult(error.Description, error.Value, error.ErrorLevel));
			return results;
		}

		private static List<AddressError> AddressCheck(Address address)
		{
			List<AddressError> results = new List<AddressError>();
			// An empty address passes with no errors in this variant.
			if (address.IsEmpty)
				return results;
			string index = address.Index;
			if (!String.IsNullOrEmpty(index) && !Regex.IsMatch(index, "^\\d{6}$"))
				results.Add(new AddressError("Индекс должен состоять из 6 цифр", ErrorLevel.Error, index));
			// A malformed region code ends the check: all lookups are skipped, but an index error
			// found just above is kept.
			if (!String.IsNullOrEmpty(address.RegionCode) && !Regex.IsMatch(address.RegionCode, "^\\d{2}$"))
			{
				results.Add(new AddressError("Код региона должен состоять из 2 цифр", ErrorLevel.Error, address.RegionCode));
				return results;
			}
			try
			{
				var checker = new AddressChecker("", address.RegionCode, address.Area, address.Town, address.InhabitedLocality, address.Street);
				// Lookups run in the order region, district, town, locality, street, each
				// appending its findings to results at Warning level.
				checker.CheckRegion(results, ErrorLevel.Warning);
				checker.CheckDistrict(results, ErrorLevel.Warning);
				checker.CheckTown(results, ErrorLevel.Warning);
				checker.CheckPunkt(results, ErrorLevel.Warning);
				checker.CheckStreet(results, ErrorLevel.Warning);
			}
			catch (SqlException)
			{
				// Returning a new list drops everything collected so far, including an index
				// format error, so the address passes.
				return new List<AddressError>();
			}
			catch (InvalidOperationException)
			{
				return new List<AddressError>();
			}
			return results;
		}

		private static List<AddressError> AddressCheck2(Address address, bool addressMustBeNotEmpty)
		{
			
			List<AddressError> results = new List<AddressError>();
			if (address.IsEmpty)
			{
				// The empty-address error carries a null value because no single field is at
				// fault.
				if (addressMustBeNotEmpty) results.Add(new AddressError("Адрес не может быть пустым", ErrorLevel.Error, null));
				return results;
			}
			string index = address.Index;
			if (!String.IsNullOrEmpty(index) && !Regex.IsMatch(index, "^\\d{6}$"))
				results.Add(new AddressError("Индекс должен состоять из 6 цифр", ErrorLevel.Error, index));
			if (!String.IsNullOrEmpty(address.RegionCode) && !Regex.IsMatch(address.RegionCode, "^\\d{2}$"))
			{
				results.Add(new AddressError("Код региона должен состоять из 2 цифр", ErrorLevel.Error, address.RegionCode));
				return results;
			}
			try
			{
				var checker = new AddressChecker("", address.RegionCode, address.Area, address.Town, address.InhabitedLocality, address.Street);
				checker.CheckRegion(results, ErrorLevel.Warning);
				checker.CheckDistrict(results, ErrorLevel.Warning);
				checker.CheckTown(results, ErrorLevel.Warning);
				checker.CheckPunkt(results, ErrorLevel.Warning);
				// The town-and-locality check runs only when an address is required, and sits
				// between the locality and street lookups.
				if (addressMustBeNotEmpty)
					checker.CheckTownPunktNotEmptyTogether(results, ErrorLevel.Warning);
				checker.CheckStreet(results, ErrorLevel.Warning);
			}
			catch (SqlException)
			{
				return new List<AddressError>();
			}
			catch (InvalidOperationException)
			{
				return new List<AddressError>();
			}
			return results;
		}

		public class Address
		{
			public Address(DataTreeNode node)
			{
				Index = GetIfExists(node, "Индекс");
				RegionCode = GetIfExists(node, "КодРегион");
				Area = GetIfExists(node, "Район");
				Town = GetIfExists(node, "Город");
				InhabitedLocality = GetIfExists(node, "НасПункт");
				Street = GetIfExists(node, "Улица");
				House = GetIfExists(node, "Дом");
				Building = GetIfExists(node, "Корп|Корпус");
				Flat = GetIfExists(node, "Кварт|Квартира");
			}

			public Address(string value)
			{
				// Each part is trimmed. With ten parts the first is skipped: "A, 123456, 77, , T,
				// , S, 1, , 5" gives Index "123456", RegionCode "77" and Flat "5". With nine
				// parts, fields start at the first part.
				string[] parts = value.Split(',');
				for (int i = 0; i < parts.Length; i++)
					parts[i] = parts[i].Trim();
				if (parts.Length == 10)
				{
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
				else if (parts.Length == 9)
				{
					Index = parts[0];
					RegionCode = parts[1];
					Area = parts[2];
					Town = parts[3];
					InhabitedLocality = parts[4];
					Street = parts[5];
					House = parts[6];
					Building = parts[7];
					Flat = parts[8];
				}
				else
				{
					throw new ArgumentException(string.Format("\"{0}\" - совсем не похоже на адрес", value), "value");
				}
			}

			public bool IsEmpty
			{
				get
				{
					// True only when all nine fields equal string.Empty; parts that were
					// whitespace only count as empty, because the string constructor trims them.
					return Index == string.Empty &&
						RegionCode == string.Empty &&
						Area == string.Empty &&
						Town == string.Empty &&
						InhabitedLocality == string.Empty &&
						Street == string.Empty &&
						House == string.Empty &&
						Building == string.Empty &&
						Flat == string.Empty;
				}
			}

			public string Index { get; private set; }
			public string RegionCode { get; private set; }
			public string Area { get; private set; }
			public string Town { get; private set; }
			public string InhabitedLocality { get; private set; }
			public string Street { get; private set; }
			public string House { get; private set; }
			public string Building { get; private set; }
			public string Flat { get; private set; }

			private static string GetIfExists(DataTreeNode node, string nodeName)
			{
				// Yields the child's Value, with string.Empty as the fallback handed to the Return
				// helper; IsEmpty compares fields against that same value.
				return node.GetSingleNode(nodeName).Return(n => n.Value, string.Empty);
			}
		}
	}
}
