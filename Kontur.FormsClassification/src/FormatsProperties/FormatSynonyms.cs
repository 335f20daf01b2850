/*
 * Holds the name, short name and code of a form or format, plus a list of its alternative names
 * with no duplicates.
 */
using System;
using System.Collections.Generic;

namespace Kontur.FormsClassification.FormatsProperties
{
	public class FormatSynonyms
	{
		public string Code;
		public string Name;
		public string ShortName;
		public List<string> Synonyms;

		public FormatSynonyms(string name, string shortName, string code, string synonyms)
		{
			Name = name;
			ShortName = shortName;
			Code = code;
			Synonyms = new List<string>();
			if (!string.IsNullOrEmpty(synonyms))
				Synonyms.AddRange(synonyms.Split(new[] {'|'}, StringSplitOptions.RemoveEmptyEntries));
			Synonyms = Synonyms.ConvertAll(s => s.Trim());
		}

		public void ExtendSynonyms(List<string> synonyms)
		{
			// Matching is exact and case-sensitive, and new entries keep their order of first
			// appearance.
			foreach (var s in synonyms)
				if (!Synonyms.Contains(s))
					Synonyms.Add(s);
		}
	}
}
