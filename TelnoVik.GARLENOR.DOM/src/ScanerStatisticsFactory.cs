/*
 * Chooses the statistics schema, type resolver and sender-info scanner from the all-forms form
 * name given at construction. Each known form name maps to a region code and a schema name.
 * RegionCode drives CreateTypeResolver, while CreateSenderInfoScaner and StatisticsSchemaName
 * switch on the form name directly. An unrecognised name throws from the constructor, because the
 * constructor reads StatisticsSchemaName to load the schema factory.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public class ScanerStatisticsFactory : IScanerStatisticsFactory
	{
		public ScanerStatisticsFactory(string allformsFormName, SchemaStore schemaStore)
		{
			// The field must be set before the next line, which reads StatisticsSchemaName and so
			// depends on it.
			this.allformsFormName = allformsFormName;
		    SchemaFactory = schemaStore.GetSchemaFactory(StatisticsSchemaName);
		}

		public string RegionCode
		{
			get
			{
				// Only the form names listed below are known; any other value throws rather than
				// yielding a default code.
				switch (allformsFormName)
				{
					case "stat_P1_0901001_2_00_r74":
					case "stat_P2_0902001_2_00_r74":
					case "stat_P3_0903001_2_00_r74":
					case "stat_P4_0904001_2_00_r74":
					case "stat_P5_0610001_2_00_r74":
						return "74";

					case "stat_P1_0610013_2_00":
					case "stat_P1_Month_0610013_2_00":
					case "stat_P1_0610020_2_00":
					case "stat_P2_0617004_2_00":
					case "stat_P3_0608003_2_00":
					case "stat_P4_0606010_2_00":
						return "18";

					default:
						throw new Exception("Выбрана неизвестная статистическая форма! (" + allformsFormName + ")");
				}
			}
		}

		public StatisticsActivityTypeResolver CreateTypeResolver(IEnumerable<SchemaTreeNode> tokenNodesList, TypesBase typesBase)
		{
			// Switching on RegionCode means an unknown form name already throws inside that
			// getter, so the default branch runs only if RegionCode gains a code with no resolver
			// here. The 74 resolver needs the token nodes and types base to precompute quotes; the
			// 18 resolver takes no input.
			switch (RegionCode)
			{
				case "74":
					return new StatisticsActivityTypeResolver74(tokenNodesList, typesBase);

				case "18":
					return new StatisticsActivityTypeResolver18();

				default:
					throw new Exception("Выбрана неизвестная статистическая форма!");
			}
		}

		public IScaner CreateSenderInfoScaner(XmlElement formElement)
		{
			// Each listed form gets its own ordered list of requisite names, which fixes the field
			// order of the joined SenderInfo value; every other form, including those mapped to
			// code 18, falls back to the default list.
			switch (allformsFormName)
			{
				case "stat_P4_0904001_2_00_r74":
					return new ScanerStatisticsSenderInfo(formElement, new[] {"ОКПО", "ОКОГУ", "ОКАТО", "ОКОНХ", "ОКВЭД", "ОКДП", "ОПФ", "КФС", "ТИП_ПРЕД", "ИНН", "ОКЕИ", "Наименование"});

				case "stat_P1_0901001_2_00_r74":
					return new ScanerStatisticsSenderInfo(formElement, new[] {"ОКПО", "СООГУ", "СОАТО", "ОКОНХ", "ОКВЭД", "ОКДП", "ОПФ", "КФС", "ТИП_ПРЕД", "ИНН", "СОЕИ", "ОКОК", "Наименование"});

				case "stat_P2_0902001_2_00_r74":
					return new ScanerStatisticsSenderInfo(formElement, new[] {"ОКПО", "ОКОГУ", "ОКАТО", "ОКОНХ", "ОКВЭД", "ОКДП", "ОПФ", "КФС", "ТИП_ПРЕД", "ИНН", "ОКЕИ", "ОКОК", "Наименование"});

				case "stat_P3_0903001_2_00_r74":
					return new ScanerStatisticsSenderInfo(formElement, new[] {"ОКПО", "ОКОГУ", "ОКАТО", "ОКОНХ", "ОКВЭД", "ОКДП", "ОПФ", "КФС", "ТИП_ПРЕД", "ИНН", "ОКЕИ", "ОКОК", "Наименование"});

				case "stat_P5_0610001_2_00_r74":
					return new ScanerStatisticsSenderInfo(formElement, new[] {"ОКПО", "ОКОГУ", "ОКАТО", "ОКОНХ", "ОКВЭД", "ОКДП", "ОПФ", "КФС", "ТИП_ПРЕД", "ИНН", "ОКЕИ", "ОКОК", "Наименование"});

				default:
					return new ScanerStatisticsSenderInfoDefault(formElement);
			}
		}

		private string StatisticsSchemaName
		{
			get
			{
				switch (allformsFormName)
				{
					// Both P1 0610013 names share the monthly schema; the other forms mapped to
					// code 18 use a schema named after themselves.
					case "stat_P1_0610013_2_00":
					case "stat_P1_Month_0610013_2_00":
						return "stat_P1_Month_0610013_2_00";

					case "stat_P1_0610020_2_00":
						return "stat_P1_0610020_2_00";

					case "stat_P2_0617004_2_00":
						return "stat_P2_0617004_2_00";

					case "stat_P3_0608003_2_00":
						return "stat_P3_0608003_2_00";

					case "stat_P4_0606010_2_00":
						return "stat_P4_0606010_2_00";

					// Forms mapped to code 74 use their own name as the schema name.
					case "stat_P1_0901001_2_00_r74":
					case "stat_P2_0902001_2_00_r74":
					case "stat_P3_0903001_2_00_r74":
					case "stat_P4_0904001_2_00_r74":
					case "stat_P5_0610001_2_00_r74":
						return allformsFormName;

					default:
						throw new Exception("Выбрана неизвестная статистическая форма! (" + allformsFormName + ")");
				}
			}
		}

		public SchemaFactory SchemaFactory { get; private set; }

		private readonly string allformsFormName;
	}
}
