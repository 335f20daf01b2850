/*
 * Builds two synonym tables once, in the constructor: one for each form and one for each format,
 * keyed by their ids in classification. Forms are read first, because a format's entry is built
 * from its variants, which are looked up as form ids. A format with no name, short name or code
 * takes that value from its variants when all of them agree. It also takes in their synonyms and
 * any names or codes that differ from its own. A ReaderWriterLockSlim guards the table fields, but
 * readers get the dictionaries themselves.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Vostok.Logging.Abstractions;

namespace Kontur.FormsClassification.FormatsProperties
{
	public class FormatsSynonyms : IFormatsSynonyms
	{
		private readonly IClassification classification;
		private readonly IFormatProperties formatProperties;
		private readonly ReaderWriterLockSlim locker = new ReaderWriterLockSlim();
		private Dictionary<int, FormatSynonyms> formatsSynonyms; //indexed by Format.id
		private Dictionary<int, FormatSynonyms> formsSynonyms; // indexed by Form.id

		public FormatsSynonyms(IClassification classification, IFormatProperties formatProperties, ILog log)
		{
			this.classification = classification;
			this.formatProperties = formatProperties;
			Init(log);
		}

		/// <summary>
		/// The lock covers only the reading of the field; callers then use the returned dictionary
		/// outside it.
		/// </summary>
		public Dictionary<int, FormatSynonyms> GetAllFormatsSynonyms()
		{
			locker.EnterReadLock();
			try
			{
				return formatsSynonyms;
			}
			finally
			{
				locker.ExitReadLock();
			}
		}

		public Dictionary<int, FormatSynonyms> GetAllFormsSynonyms()
		{
			locker.EnterReadLock();
			try
			{
				return formsSynonyms;
			}
			finally
			{
				locker.ExitReadLock();
			}
		}

		public FormatSynonyms GetFormatSynonyms(int formatId)
		{
			var dict = GetAllFormatsSynonyms();
			// Returns null for an unknown id, and for every id when Init left the tables empty.
			return dict.ContainsKey(formatId) ? dict[formatId] : null;
		}

		public FormatSynonyms GetFormSynonyms(int formId)
		{
			var dict = GetAllFormsSynonyms();
			return dict.ContainsKey(formId) ? dict[formId] : null;
		}

		private void Init(ILog log)
		{
			locker.EnterWriteLock();
			try
			{
				log.Info("FormatsSynonyms.Init запущен");
				formsSynonyms = new Dictionary<int, FormatSynonyms>();
				formatsSynonyms = new Dictionary<int, FormatSynonyms>();

				var forms = classification.Forms;
				var formats = classification.Formats;

				// When either source is null, both tables stay empty, not null, so the getters
				// still work.
				if (forms == null || formats == null)
				{
					log.Info("словари не заполнились т.к. _classification.FormsWatcher.Value == null || _classification.FormatsWatcher.Value");
					return;
				}

				// This order is required: ReadFormatsSynonyms indexes formsSynonyms by variant id.
				// A variant id with no form entry throws KeyNotFoundException.
				ReadFormsSynonyms(forms);
				ReadFormatsSynonyms(formats);
				log.Info("FormatsSynonyms.Init успешно завершился");
			}
			finally
			{
				locker.ExitWriteLock();
			}
		}

		private void ReadFormsSynonyms(Dictionary<int, Form> forms)
		{
			foreach (var form in forms.Values)
			{
				string name;
				string shortName;
				string code;
				string synonyms;
				ReadSynonyms(form, out name, out shortName, out code, out synonyms);
				formsSynonyms.Add(form.Id, new FormatSynonyms(name, shortName, code, synonyms));
			}
		}

		private void ReadFormatsSynonyms(Dictionary<int, Form> formats)
		{
			foreach (var format in formats.Values)
			{
				string name;
				string shortName;
				string code;
				string synonyms;
				ReadSynonyms(format, out name, out shortName, out code, out synonyms);
				if (format.Variants == null)
					throw new ArgumentException("Variants must be not null", nameof(formats));
				// Example: if variants 10 and 11 are both named "X" and the format has no name,
				// its name becomes "X". If either is named "Y", the name stays empty.
				if (format.Variants.Count > 0)
				{
					var firstSynonyms = formsSynonyms[format.Variants[0]];
					if (string.IsNullOrEmpty(name) && format.Variants.TrueForAll(gfv => formsSynonyms[gfv].Name == firstSynonyms.Name))
						name = firstSynonyms.Name;
					if (string.IsNullOrEmpty(shortName) && format.Variants.TrueForAll(gfv => formsSynonyms[gfv].ShortName == firstSynonyms.ShortName))
						shortName = firstSynonyms.ShortName;
					if (string.IsNullOrEmpty(code) && format.Variants.TrueForAll(gfv => formsSynonyms[gfv].Code == firstSynonyms.Code))
						code = firstSynonyms.Code;
				}

				var formatSynonyms = new FormatSynonyms(name, shortName, code, synonyms);

				// Each variant adds its synonyms, and also its name, short name and code whenever
				// these differ from the format's own values.
				foreach (var gfv in format.Variants)
				{
					formatSynonyms.ExtendSynonyms(formsSynonyms[gfv].Synonyms);
					if (formatSynonyms.Name != formsSynonyms[gfv].Name)
						if (!formatSynonyms.Synonyms.Contains(formsSynonyms[gfv].Name))
							formatSynonyms.Synonyms.Add(formsSynonyms[gfv].Name);
					if (formatSynonyms.ShortName != formsSynonyms[gfv].ShortName)
						if (!formatSynonyms.Synonyms.Contains(formsSynonyms[gfv].ShortName))
							formatSynonyms.Synonyms.Add(formsSynonyms[gfv].ShortName);
					if (formatSynonyms.Code != formsSynonyms[gfv].Code)
						if (!formatSynonyms.Synonyms.Contains(formsSynonyms[gfv].Code))
							formatSynonyms.Synonyms.Add(formsSynonyms[gfv].Code);
				}

				formatsSynonyms.Add(format.Id, formatSynonyms);
			}
		}

		private void ReadSynonyms(Form form, out string name, out string shortName, out string code, out string synonyms)
		{
			name = form.Name;
			shortName = form.ShortName;
			synonyms = form.Properties["synonyms"];

			string formatName = null;
			try
			{
				// Any exception from the lookup counts as no mapping, and "КНД" is used instead.
				formatName = formatProperties.TryGetFormatNameForProperty(form.Id, PropertyEnum.Code);
			}
			catch
			{
			}

			if (formatName == null)
				formatName = "КНД";

			// Takes the first non-null value among the mapped property name, "КНД" and "ОКУД".
			code = form.Properties[formatName] ?? form.Properties["КНД"] ?? form.Properties["ОКУД"];
		}
	}
}
