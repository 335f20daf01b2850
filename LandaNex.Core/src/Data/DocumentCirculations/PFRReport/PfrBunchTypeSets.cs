/*
 * Named groups of bunch types used for membership tests. Each property builds a new array on every
 * read, so a caller can change the result without affecting others. Szv6Family is a subset of
 * SzvFamily, and Rsv1_6 belongs to none of these groups.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
	public static class PfrBunchTypeSets
	{
		public static PfrBunchType[] AdvFamily { get { return new[] {PfrBunchType.Adv}; } }

		public static PfrBunchType[] Adv6Family { get { return new[] {PfrBunchType.Adv6, PfrBunchType.Adv6_2}; } }

		public static PfrBunchType[] Szv6Family { get { return new[] {PfrBunchType.Szv6, PfrBunchType.Szv6_3, PfrBunchType.Szv6_4}; } }

		public static PfrBunchType[] SzvFamily { get { return new[] {PfrBunchType.Szv, PfrBunchType.SzvK, PfrBunchType.Szv1, PfrBunchType.Szv6, PfrBunchType.Szv6_3, PfrBunchType.Szv6_4, PfrBunchType.Szv_Stag, PfrBunchType.Szv_Korr, PfrBunchType.Szv_Ish, PfrBunchType.Szv_Td, PfrBunchType.SzvM}; } }

		public static PfrBunchType[] RsvFamily { get { return new[] {PfrBunchType.Rsv1, PfrBunchType.Rsv2}; } }
	}
}
