/*
 * Fills the base class's token dictionary from requisite elements or ready-made maps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
	public class AllFormsDataTokenList : DataTokenList
	{
		public AllFormsDataTokenList(XmlElement fileRequisitiesElement, XmlElement formRequisitiesElement)
		{
			// File requisites are upper-cased. Form requisites are written after them, so a form
			// requisite with the same name replaces the file value.
			foreach (XmlElement requisite in fileRequisitiesElement.SelectNodes("req"))
				tokenValues[requisite.GetAttribute("name")] = requisite.GetAttribute("value").ToUpper();
			foreach (XmlElement requisite in formRequisitiesElement.SelectNodes("req"))
				tokenValues[requisite.GetAttribute("name")] = requisite.GetAttribute("value");
		}

		public AllFormsDataTokenList(XmlElement formRequisitiesElement)
		{
			foreach (XmlElement requisite in formRequisitiesElement.SelectNodes("req"))
				tokenValues[requisite.GetAttribute("name")] = requisite.GetAttribute("value");
		}

		[Obsolete("Пользуйтесь Dictionary<string, string>")]
		public AllFormsDataTokenList(Hashtable requisitesHashtable)
		{
			// Each key and value is cast to string, so a non-string entry throws
			// InvalidCastException.
			tokenValues = requisitesHashtable.Cast<DictionaryEntry>().ToDictionary(e => (string)e.Key, e => (string)e.Value);
		}

		public AllFormsDataTokenList(Dictionary<string, string> requisites)
		{
			// The caller's dictionary is kept as is, so later changes to it show through this
			// list.
			tokenValues = requisites;
		}
	}
}
