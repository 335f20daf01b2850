/*
 * Collects the aggregate functions, each paired with the match path it runs at, that a declared
 * variable needs. It does so by scanning the whole XML document for var, format and exists
 * operations that use the variable. An operation qualifies only when its path prefix, from
 * PathHelper.GetMultiplePrefixWithoutFilters, is a strict string prefix of the declaration's
 * prefix. Var operations may name their own function, and the other references yield "sum".
 * Results come in var, format, exists order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers
{
	internal class AggrFuncParser : IAggrFuncParser
	{
		private readonly IOperationParserFactory operationParserFactory;

		public AggrFuncParser(IOperationParserFactory operationParserFactory)
		{
			this.operationParserFactory = operationParserFactory;
		}
		
		public List<(string aggrFunc, string match)> GetAggrFuncs(XDocument xml, XElement variable)
		{
			var name = variable.Attribute("name").Value;
			var definitionMatch = variable.Attribute("match")?.Value;

			// A variable whose match is missing or empty can have no aggregation, so an empty list
			// is returned.
			if (string.IsNullOrEmpty(definitionMatch))
				return new List<(string, string)>();

			var definitionPrefix = PathHelper.GetMultiplePrefixWithoutFilters(definitionMatch);

			// Distinct compares whole (function, match) pairs, so the same function at the same
			// match is kept once even if several operations produce it.
			var aggrFuncs = GetVarAggrFuncs(xml, name, definitionPrefix)
				.Concat(GetFormatAggrFuncs(xml, name, definitionPrefix))
				.Concat(GetExistsAggrFuncs(xml, name, definitionPrefix))
				.Distinct()
				.ToList();

			return aggrFuncs;
		}

		private List<(string func, string match)> GetVarAggrFuncs(XDocument xml, string name, string definitionPrefix)
		{
			var varOperationParser = operationParserFactory.FindParser<Parse.OperationsParsers.VarOperationParser>();

			var varOperations =
				from elem in xml.Root.Descendants()
				where varOperationParser.Matches(elem)
				select (Mechanics.Dto.Operations.VarOperation)varOperationParser.Create(elem) into op
				where op.Name == name
				select op;

			var aggrFuncs = new List<(string func, string match)>();
			foreach (var op in varOperations)
			{
				var match = op.Match ?? "";
				var operationPrefix = PathHelper.GetMultiplePrefixWithoutFilters(match);

				if (op.AggrFunc != null)
				{
					// An explicit function at a path that is not strictly above the declaration is
					// an error, not a silent skip.
					if (!CanAggregate(definitionPrefix, operationPrefix))
						throw new System.InvalidOperationException("Некорректная агрегация '" + op.AggrFunc + "' переменной " + name + 
							". Префикс агрегации (" + operationPrefix + ") должен быть строго меньше префикса объявления (" + definitionPrefix + ")");
						
					aggrFuncs.Add((op.AggrFunc, match));
			        continue;
				}
				
				// Without an explicit function, a reference at an outer level implies "sum". A
				// reference at the same or a deeper level needs no aggregation and is skipped.
				if (!CanAggregate(definitionPrefix, operationPrefix))
					continue;

				aggrFuncs.Add(("sum", match));
			}

			return aggrFuncs;
		}

		private List<(string func, string match)> GetFormatAggrFuncs(XDocument xml, string name, string definitionPrefix)
		{
			var formatOperationParser = operationParserFactory.FindParser<Parse.OperationsParsers.FormatOperationParser>();

			var aggrFuncs = xml.Root.Descendants()
				.Where(elem => formatOperationParser.Matches(elem))
				.SelectMany(elem =>
				{
					// The path comes from the nearest enclosing element that has a match
					// attribute, and the prefix test runs before the operation is parsed.
					var operationMatch = FindOperationMatch(elem);
					var operationPrefix = PathHelper.GetMultiplePrefixWithoutFilters(operationMatch);
					if (!CanAggregate(definitionPrefix, operationPrefix))
						return Enumerable.Empty<(string, string)>();

					var op = (Mechanics.Dto.Operations.FormatOperation)formatOperationParser.Create(elem);
					// One entry is produced per placeholder equal to the variable name, and
					// repeats collapse later in Distinct.
					return op.FormatItems
						.Where(formatItem => formatItem is Mechanics.Dto.Auxiliary.PlaceHolderAndFormat)
						.Cast<Mechanics.Dto.Auxiliary.PlaceHolderAndFormat>()
						.Select(placeHolderAndFormat => placeHolderAndFormat.PlaceHolder)
						.Where(z => z == name)
						.Select(_ => ("sum", operationMatch));
				})
				.ToList();

			return aggrFuncs;
		}

		private List<(string func, string match)> GetExistsAggrFuncs(XDocument xml, string name, string definitionPrefix)
		{
			var existsOperationParser = operationParserFactory.FindParser<Parse.OperationsParsers.ExistsOperationParser>();
			
			var aggrFuncs = xml.Root.Descendants()
				.Where(elem => existsOperationParser.Matches(elem))
				.SelectMany(elem =>
				{
					var operationMatch = FindOperationMatch(elem);
					var operationPrefix = PathHelper.GetMultiplePrefixWithoutFilters(operationMatch);
					var existsOp = (Mechanics.Dto.Operations.ExistsOperation)existsOperationParser.Create(elem);
					if (existsOp.VarName != name || !CanAggregate(definitionPrefix, operationPrefix))
						return Enumerable.Empty<(string, string)>();

					return new[] { ("sum", operationMatch) };
				})
				.ToList();

			return aggrFuncs;

		}

		/// <summary>
		/// Ancestors runs from the parent upward, so the closest match attribute wins. An element
		/// with none yields an empty string.
		/// </summary>
		private static string FindOperationMatch(XElement elem) =>
			elem.Ancestors()
				.Select(ancestor => ancestor.Attribute("match")?.Value)
				.FirstOrDefault(m => m != null) ?? "";

		/// <summary>
		/// Definition "a/b/c" with aggregation "a/b" or "" gives true. With "a/b/c" or "a/x" it
		/// gives false.
		/// </summary>
		private static bool CanAggregate(string definitionPrefix, string aggregationPrefix) => 
			definitionPrefix.StartsWith(aggregationPrefix) && definitionPrefix != aggregationPrefix;

	}
}
