/*
 * Keeps a fixed registry of marks, each tying a PackageInfo subclass to a short string key, a
 * DCType and a display text. A package's kind can be recorded as text and recreated later from it.
 * Get resolves a mark either from the string key or from an instance's exact runtime type, by
 * linear search of All, and throws ArgumentOutOfRangeException when nothing matches. The
 * constructor is private, so the static fields are the only instances, which makes the reference
 * comparison of marks in PackageInfoFactory reliable.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Infos
{
    [Immutable]
    public class PackageInfoTypeMark
    {
        /// <summary>
        /// Private, so no marks exist beyond the static fields below.
        /// </summary>
        private PackageInfoTypeMark([NotNull] Type packageInfoType, [NotNull] string packageInfoTypeMark, DCType dcType, string text)
        {
            PackageInfoType = packageInfoType;
            Mark = packageInfoTypeMark;
            DCType = dcType;
            Text = text;
        }

        [NotNull]
        public Type PackageInfoType { get; }

        [NotNull]
        public string Mark { get; }

        public DCType DCType { get; }

        [NotNull]
        public string Text { get; }

        /// <summary>
        /// Four marks share DCType.Fns and the same report text, so neither Text nor DCType
        /// identifies a mark; only Mark and PackageInfoType do.
        /// </summary>
        [NotNull]public static readonly PackageInfoTypeMark MNSPackageInfoMark = new PackageInfoTypeMark(typeof(Fns705PackageInfo), "fns", DCType.Fns, "Отчет ФНС");
        [NotNull]public static readonly PackageInfoTypeMark PFRPackageInfoMark = new PackageInfoTypeMark(typeof(PFRPackageInfo), "pfr", DCType.Pfr, "Отчет ПФР");
        [NotNull]public static readonly PackageInfoTypeMark PfrLetterPackageInfoMark = new PackageInfoTypeMark(typeof(PfrLetterPackageInfo), "pfrLetter", DCType.Letter, "Письмо ПФР");
        [NotNull]public static readonly PackageInfoTypeMark FnsGprPackageInfoMark = new PackageInfoTypeMark(typeof(FnsGprPackageInfo), "fnsGpr", DCType.Fns, "Отчет ФНС");
        [NotNull]public static readonly PackageInfoTypeMark LetterPackageInfoMark = new PackageInfoTypeMark(typeof(LetterPackageInfo), "letter", DCType.Letter, "Письмо ФНС");
        [NotNull]public static readonly PackageInfoTypeMark Fns534PackageInfoMark = new PackageInfoTypeMark(typeof(Fns534PackageInfo), "fns534", DCType.Fns, "Отчет ФНС");
        [NotNull]public static readonly PackageInfoTypeMark FnsIon534PackageInfoMark = new PackageInfoTypeMark(typeof(FnsIon534PackageInfo), "fnsIon534", DCType.Ion, "Запрос ИОН");
        [NotNull]public static readonly PackageInfoTypeMark ExternFns534PackageInfoMark = new PackageInfoTypeMark(typeof(ExternFns534PackageInfo), "fns534-api", DCType.Fns, "Отчет ФНС");
        [NotNull]public static readonly PackageInfoTypeMark StatPackageInfoMark = new PackageInfoTypeMark(typeof(StatPackageInfo), "stat-api", DCType.Stat, "Отчет Росстат");
        [NotNull] public static readonly PackageInfoTypeMark FssPackageInfoMark = new PackageInfoTypeMark(typeof(FssPackageInfo), "fss-report", DCType.Fss, "Отчет ФСС");
        [NotNull] public static readonly PackageInfoTypeMark Fns534SubmissionPackageInfoMark = new PackageInfoTypeMark(typeof(Fns534SubmissionPackageInfo), "fns534submission", DCType.Fns534Submission, "Представление ФСС");
        [NotNull] public static readonly PackageInfoTypeMark SfrReportPackageInfoMark = new PackageInfoTypeMark(typeof(SfrReportPackageInfo), "sfr", DCType.Sfr, "Отчет СФР");

        /// <summary>
        /// Get can find only the marks listed here. Static fields initialize in textual order, so
        /// this array must stay below the fields it lists, or it would capture nulls.
        /// </summary>
        [NotNull]public static readonly IEnumerable<PackageInfoTypeMark> All = new[] { MNSPackageInfoMark, PFRPackageInfoMark, PfrLetterPackageInfoMark, FnsGprPackageInfoMark, LetterPackageInfoMark, Fns534PackageInfoMark, FnsIon534PackageInfoMark, ExternFns534PackageInfoMark, StatPackageInfoMark, FssPackageInfoMark, Fns534SubmissionPackageInfoMark, SfrReportPackageInfoMark };

        [NotNull]
        public static PackageInfoTypeMark Get([CanBeNull] string markText)
        {
            // Matching is ordinal and case-sensitive. A null or unknown key matches nothing and
            // throws.
            var result = All.FirstOrDefault(mark => mark.Mark == markText);
            if(result == null)
                throw new ArgumentOutOfRangeException("markText", "Значение метки '" + markText + "' не входит в число известных для повторного получения типов");
            return result;
        }

        [NotNull]
        public static PackageInfoTypeMark Get([NotNull] PackageInfo packageInfo)
        {
            // Unlike the string overload, a null argument throws ArgumentNullException rather than
            // ArgumentOutOfRangeException.
            if(packageInfo == null)
                throw new ArgumentNullException("packageInfo");
            // Only the exact runtime type matches. An instance of FnsGprPackageInfo, which derives
            // from Fns705PackageInfo, resolves to the fnsGpr mark, never to fns.
            var result = All.FirstOrDefault(mark => mark.PackageInfoType == packageInfo.GetType());
            if(result == null)
                throw new ArgumentOutOfRangeException("packageInfo", "Пакет '" + packageInfo.GetType().Name + "' не входит в число известных для повторного получения типов");
            return result;
        }
    }
}
