/*
 * Validates plain-text values as exactly twenty digits, then looks them up in two database tables:
 * first one filtered by the schema's КНД, then the full table. A match in the filtered table
 * succeeds, a match only in the full table gives a warning, and no match gives an error. A new
 * connection is opened for each check from the configured connection string. SqlException or
 * InvalidOperationException during opening or querying yields a success result.
 */
using System;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

using TelnoVik.GARLENOR.DOM.Configuration;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public class KBKType : PlainTextType
	{
		public KBKType(SchemaTreeNode schemaTreeNode, TypesBase typesBase)
			: base(schemaTreeNode)
		{
			// When the node has no schema, кнд stays null.
			if (schemaTreeNode.Schema != null)
				кнд = schemaTreeNode.Schema.КНД;
		}

		protected override CheckResult EmptylessAllowValue(string value)
		{
			// Base plain-text checks run first, and their failure is returned unchanged before any
			// format or database work.
			CheckResult baseResult = base.EmptylessAllowValue(value);
			if (!baseResult.Succeeded)
				return baseResult;

			if (!CheckFormat(value))
				return new CheckResult("Значение '{0}' не соответствует формату", value, ErrorLevel.Error);

			// The using block disposes the connection on every return path, including returns from
			// inside the try and the catch blocks.
			using (SqlConnection cnn = new SqlConnection(DomCustomConfiguration.GetValueIfExists("Database.System.ConnectionString")))
				try
				{
					cnn.Open();

					// Order matters: the filtered lookup runs first, so a code present in both
					// tables succeeds without a warning.
					if (FindInSubdictionary(value, cnn))
						return CheckResult.Success;

					if (FindInSuperdictionary(value, cnn))
						return new CheckResult("Значение не найдено в справочнике КБК для данной формы, но найдено в общем справочнике КБК", value, ErrorLevel.Warning);

				}
				catch (SqlException)
				{
					return new CheckResult();
				}
				catch (InvalidOperationException)
				{
					return new CheckResult();
				}
			return new CheckResult("Значение не найдено в справочнике КБК", value, ErrorLevel.Error);
		}

		private bool FindInSuperdictionary(string кбк, SqlConnection openedConnection)
		{
			SqlCommand cmd = openedConnection.CreateCommand();
			cmd.CommandText = "select count(*) from [КБК] where code = @кбк";
			// The parameter is Char(20), matching the twenty-digit format enforced before any
			// query.
			cmd.Parameters.Add("@кбк", System.Data.SqlDbType.Char, 20).Value = кбк;
			return (int)cmd.ExecuteScalar() != 0;
		}

		private bool FindInSubdictionary(string кбк, SqlConnection openedConnection)
		{
			SqlCommand cmd = openedConnection.CreateCommand();
			cmd.CommandText = "select count(*) from [КНД_КБК] where кбк = @кбк and кнд = @кнд";
			cmd.Parameters.Add("@кбк", System.Data.SqlDbType.Char, 20).Value = кбк;
			// кнд is sent as Char(7) alongside the code; both must match for a row to count.
			cmd.Parameters.Add("@кнд", System.Data.SqlDbType.Char, 7).Value = кнд;
			return (int)cmd.ExecuteScalar() != 0;
		}

		private bool CheckFormat(string value)
		{
			Regex r = new Regex("^\\d{20}$");
			return r.IsMatch(value);
		}

		private const string fullDictionary = "КБК";
		private const string filteredDictionary = "КНД_КБК";
		
		private readonly string кнд;
	}
}
