/*
 * Turns a form name into a bunch type by testing prefixes and then exact names in a fixed order.
 * It returns Unknown for null and throws ApplicationException for a name that matches nothing.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;


namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
	public class PfrBunchTypeResolver : IPfrBunchTypeResolver
	{
		public PfrBunchType GetPfrBunchType([CanBeNull] string formName)
		{
			if (formName == null)
				return PfrBunchType.Unknown;
			// АДВ-10 and АДВ-11 must be tested before АДВ-1, because both also start with АДВ-1
			// and would otherwise become Adv1; here they map to the generic Adv type.
			if (formName.StartsWith("АДВ-10"))
				return PfrBunchType.Adv;
			if (formName.StartsWith("АДВ-11"))
				return PfrBunchType.Adv;
			if (formName.StartsWith("АДВ-1"))
				return PfrBunchType.Adv1;
			if (formName.StartsWith("АДВ-2"))
				return PfrBunchType.Adv2;
			if (formName.StartsWith("АДВ-3"))
				return PfrBunchType.Adv3;
			if (formName.StartsWith("АДВ-8"))
				return PfrBunchType.Adv8;
			// The longer prefix must come first, since "АДВ-6-2" also starts with "АДВ-6". The
			// same holds for the СЗВ-6 subforms, СЗВ-КОРР above СЗВ-К, and РСВ-1 (Раздел 6) above
			// РСВ-1. The catch-all prefixes "АДВ" and "СЗВ" take only names that no earlier test
			// matched.
			if (formName.StartsWith("АДВ-6-2"))
				return PfrBunchType.Adv6_2;
			if (formName.StartsWith("АДВ-6"))
				return PfrBunchType.Adv6;
			if (formName.StartsWith("АДВ"))
				return PfrBunchType.Adv;
			if (formName.StartsWith("СЗВ-СТАЖ"))
				return PfrBunchType.Szv_Stag;
			if (formName.StartsWith("СЗВ-КОРР"))
				return PfrBunchType.Szv_Korr;
			if (formName.StartsWith("СЗВ-ИСХ"))
				return PfrBunchType.Szv_Ish;
			if (formName.StartsWith("СЗВ-6-3"))
				return PfrBunchType.Szv6_3;
			if (formName.StartsWith("СЗВ-6-4"))
				return PfrBunchType.Szv6_4;
			if (formName.StartsWith("СЗВ-6"))
				return PfrBunchType.Szv6;
			if (formName.StartsWith("СЗВ-1"))
				return PfrBunchType.Szv1;
			if (formName.StartsWith("СЗВ-К"))
				return PfrBunchType.SzvK;
			if (formName.StartsWith("СЗВ-М"))
				return PfrBunchType.SzvM;
			if (formName.StartsWith("СЗВ-ТД"))
				return PfrBunchType.Szv_Td;
			if (formName.StartsWith("СЗВ"))
				return PfrBunchType.Szv;
			if (formName.StartsWith("РСВ-1 (Раздел 6)"))
				return PfrBunchType.Rsv1_6;
			if (formName.StartsWith("РСВ-1"))
				return PfrBunchType.Rsv1;
			if (formName.StartsWith("РСВ-2"))
				return PfrBunchType.Rsv2;
			if (formName.StartsWith("РВ"))
				return PfrBunchType.Rv;
			if (formName.StartsWith("СПВ"))
				return PfrBunchType.Spv;
			if (formName.StartsWith("ОДВ-1"))
				return PfrBunchType.Odv_1;
			// From here on names must match exactly and case-sensitively, so a suffix falls
			// through to the exception; several spellings map to the same type.
			if (formName.Equals("ЗАЯВЛЕНИЕ_О_ВЫБОРЕ_НПФ"))
				return PfrBunchType.Zpf;
			if (formName.Equals("ЗПФ"))
				return PfrBunchType.Zpf;
			if (formName.Equals("ЗАЯВЛЕНИЕ_О_СМЕНЕ_НПФ"))
				return PfrBunchType.Zpf;
			if (formName.Equals("ЗАЯВЛЕНИЕ_О_ПЕРЕХОДЕ_ИЗ_НПФ"))
				return PfrBunchType.Zpf;
			if (formName.Equals("ЗНПФ"))
				return PfrBunchType.Zpf;
			if (formName.Equals("ЗАЯВЛЕНИЕ_О_ДОБРОВОЛЬНОМ_ВСТУПЛЕНИИ_В_ПРАВООТНОШЕНИЯ_В_ЦЕЛЯХ_УПЛАТЫ_ДСВ"))
				return PfrBunchType.Dsv;
			if (formName.Equals("ДСВ-1"))
				return PfrBunchType.Dsv;
			if (formName.Equals("ЗАЯВЛЕНИЕ_О_ВЫБОРЕ_УК"))
				return PfrBunchType.Zvuk;
			if (formName.Equals("ЗВУК"))
				return PfrBunchType.Zvuk;
			if (formName.Equals("РЕЕСТР_ДСВ_РАБОТОДАТЕЛЬ"))
				return PfrBunchType.RegistryDsv;
			if (formName.Equals("ДСВ-3"))
				return PfrBunchType.RegistryDsv;
			// An empty name also reaches this throw, since it matches no prefix or exact name.
			throw new System.ApplicationException("Неизвестный тип ПФР пачки: " + formName + ".");
		}
	}
}
