/*
 * Maps each bunch type to a short and a full caption, stored as a two-string tuple. Several types
 * share one caption instance; for example, every ADV type maps to the same object. A lookup
 * returns null, or an empty short name, for a type with no entry, such as Unknown.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Tools;


namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
	public class PfrBunchTypeCaption : LandaNexTuple<string, string>
	{
		/// <summary>
		/// The constructor is private, so the static captions below are the only ones that exist.
		/// </summary>
		private PfrBunchTypeCaption([NotNull] string shortName, [NotNull] string fullName)
			: base(shortName, fullName)
		{
		}

		[CanBeNull]
		public static PfrBunchTypeCaption Find(PfrBunchType pfrBunchType)
		{
			PfrBunchTypeCaption caption;
			if (!descriptionsDictionary.TryGetValue(pfrBunchType, out caption))
				return null;
			return caption;
		}

		[NotNull]
		public static string GetShortName(PfrBunchType pfrBunchType)
		{
			var caption = Find(pfrBunchType);
			// Callers get an empty string rather than null, so a missing caption needs no null
			// check.
			return caption == null ? string.Empty : caption.ShortName;
		}

		/// <summary>
		/// Item1 holds the short name and Item2 the full name, matching the constructor's argument
		/// order.
		/// </summary>
		public string ShortName { get { return Item1; } }

		public string FullName { get { return Item2; } }


		/// <summary>
		/// These fields must stay above the dictionary, because static initializers run in text
		/// order; putting the dictionary first would fill it with null captions.
		/// </summary>
		[NotNull] private static readonly PfrBunchTypeCaption advCaption = new PfrBunchTypeCaption("Пачка АДВ", "Сводная ведомость");
		[NotNull] private static readonly PfrBunchTypeCaption szvCaption = new PfrBunchTypeCaption("Пачка СЗВ", "Пачка документов с индивидуальными сведениями");
		/// <summary>
		/// Shares its full name with the SZV caption, so only the short name tells the two apart.
		/// </summary>
		[NotNull] private static readonly PfrBunchTypeCaption odvCaption = new PfrBunchTypeCaption("Пачка ОДВ", "Пачка документов с индивидуальными сведениями");
		[NotNull] private static readonly PfrBunchTypeCaption rsvCaption = new PfrBunchTypeCaption("Пачка РСВ", "Расчет по начисленным и уплаченным страховым взносам");
		[NotNull] private static readonly PfrBunchTypeCaption rvCaption = new PfrBunchTypeCaption("Пачка РВ", "Расчет по взносам по дополнительному тарифу ЛЭВС");
		[NotNull] private static readonly PfrBunchTypeCaption spvCaption = new PfrBunchTypeCaption("Пачка СПВ", "Сведения о страховых взносах и страховом стаже застрахованных лиц");
		[NotNull] private static readonly PfrBunchTypeCaption dsvCaption = new PfrBunchTypeCaption("Пачка ДСВ", "Пачка заявлений о добровольном вступлении в правоотношения в целях уплаты дополнительных страховых взносов");
		[NotNull] private static readonly PfrBunchTypeCaption registryDsvCaption = new PfrBunchTypeCaption("Реестр ДСВ", "Реестр застрахованных лиц, перечисляющих дополнительные страховые взносы");
		[NotNull] private static readonly PfrBunchTypeCaption zpfCaption = new PfrBunchTypeCaption("Пачка ЗПФ", "Пачка заявлений о переходе в негосударственный пенсионный фонд, о переходе в пенсионный фонд РФ");
		[NotNull] private static readonly PfrBunchTypeCaption zvukCaption = new PfrBunchTypeCaption("Пачка ЗВУК", "Пачка заявлений о выборе управляющей компании");

		/// <summary>
		/// Rsv1_6 shares the RSV caption with Rsv1 and Rsv2, and Odv_1 has the ODV one. A type
		/// added to the enum gets no caption until it is listed here. Listing a type twice makes
		/// the initializer's Add throw when the class is first used.
		/// </summary>
		[NotNull] private static readonly IDictionary<PfrBunchType, PfrBunchTypeCaption> descriptionsDictionary = new Dictionary<PfrBunchType, PfrBunchTypeCaption>
		{
			{PfrBunchType.Adv, advCaption},
			{PfrBunchType.Adv1, advCaption},
			{PfrBunchType.Adv2, advCaption},
			{PfrBunchType.Adv3, advCaption},
			{PfrBunchType.Adv6, advCaption},
			{PfrBunchType.Adv6_2, advCaption},
			{PfrBunchType.Adv8, advCaption},
			{PfrBunchType.Szv, szvCaption},
			{PfrBunchType.SzvK, szvCaption},
			{PfrBunchType.Szv1, szvCaption},
			{PfrBunchType.Szv6, szvCaption},
			{PfrBunchType.Szv6_3, szvCaption},
			{PfrBunchType.Szv6_4, szvCaption},
			{PfrBunchType.SzvM, szvCaption},
			{PfrBunchType.Szv_Stag, szvCaption},
			{PfrBunchType.Szv_Korr, szvCaption},
			{PfrBunchType.Szv_Ish, szvCaption},
			{PfrBunchType.Szv_Td, szvCaption},
			{PfrBunchType.Rsv1, rsvCaption},
			{PfrBunchType.Rsv2, rsvCaption},
			{PfrBunchType.Rsv1_6, rsvCaption},
			{PfrBunchType.Rv, rvCaption},
			{PfrBunchType.Spv, spvCaption},
			{PfrBunchType.Dsv, dsvCaption},
			{PfrBunchType.RegistryDsv, registryDsvCaption},
			{PfrBunchType.Zpf, zpfCaption},
			{PfrBunchType.Zvuk, zvukCaption},
			{PfrBunchType.Odv_1, odvCaption}
		};
	}
}
