/*
 * Maps a PfrBunchType value to the text label used in integration output. Family sets are checked
 * first, then single values, and null comes back for anything unmapped.
 */
using System.Linq;
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Pfr
{
	internal static class PfrBunchTypeDescriptor
	{
		[CanBeNull]
		public static string GetDescription(PfrBunchType pfrBunchType)
		{
			// The family checks run in a fixed order and the first match wins. A type that is in
			// both Adv6Family and AdvFamily gets the ADV6 label.
			if (PfrBunchTypeSets.Adv6Family.Contains(pfrBunchType))
				return "пачкаАДВ6";
			if (PfrBunchTypeSets.AdvFamily.Contains(pfrBunchType))
				return "пачкаАДВ";
			if (PfrBunchTypeSets.RsvFamily.Contains(pfrBunchType))
				return "пачкаРСВ";

			// This switch is reached only for types in none of the three families. For example,
			// Adv1 yields its own label only when AdvFamily does not contain it.
			switch (pfrBunchType)
			{
			case PfrBunchType.Adv1:
				return "пачкаАДВ1";
			case PfrBunchType.Adv2:
				return "пачкаАДВ2";
			case PfrBunchType.Adv3:
				return "пачкаАДВ3";
			case PfrBunchType.Adv8:
				return "пачкаАДВ8";
			case PfrBunchType.SzvK:
				return "пачкаИС";
			case PfrBunchType.Szv1:
				return "пачкаСЗВ1";
			case PfrBunchType.Szv6:
				return "пачкаСЗВ6";
			case PfrBunchType.Szv6_3:
				return "пачкаСЗВ63";
			case PfrBunchType.Szv6_4:
				return "пачкаСЗВ64";
			case PfrBunchType.Rv:
				return "пачкаРВ";
			case PfrBunchType.Spv:
				return "пачкаСПВ";
			case PfrBunchType.Svv:
				return "пачкаСВВ";
			case PfrBunchType.Zpf:
				return "пачкаЗПФ";
			case PfrBunchType.Dsv:
				return "пачкаДСВ";
			case PfrBunchType.RegistryDsv:
				return "реестрДСВ";
			case PfrBunchType.Zvuk:
				return "пачкаЗВУК";
			default:
				// Types with no mapping return null. Callers such as PfrBunchDocumentDescriptor
				// store that null as is.
				return null;
			}
		}
	}
}
