/*
 * Two enums link circulation kinds to categories. DCDiscriminators names each concrete document
 * circulation kind and maps it to a DCType through its DCType attribute, and DCType lists those
 * categories with Russian display descriptions. Several discriminators can map to the same
 * category.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public enum DCDiscriminators
    {
        [DCType(Core.Data.DocumentCirculations.DCType.Fns)]
        Fns534ReportDC,

        [DCType(Core.Data.DocumentCirculations.DCType.Fns)]
        MNSReportDC,

        /// <summary>
        /// FnsIonDC maps to the Ion category, not to Fns, even though its name starts with Fns.
        /// </summary>
        [DCType(Core.Data.DocumentCirculations.DCType.Ion)]
        FnsIonDC,

        [DCType(Core.Data.DocumentCirculations.DCType.Pfr)]
        PFRReportDC,

        [DCType(Core.Data.DocumentCirculations.DCType.Sfr)]
        SfrReportDC,

        [DCType(Core.Data.DocumentCirculations.DCType.Stat)]
        StatReportDC,

        /// <summary>
        /// LetterDC and PfrLetterDC both map to Letter, so looking up the category alone cannot
        /// tell them apart.
        /// </summary>
        [DCType(Core.Data.DocumentCirculations.DCType.Letter)]
        LetterDC,

        [DCType(Core.Data.DocumentCirculations.DCType.Letter)]
        PfrLetterDC,

        [DCType(Core.Data.DocumentCirculations.DCType.Fss)]
        FssDC,

        [DCType(Core.Data.DocumentCirculations.DCType.Fns534Submission)]
        Fns534SubmissionDC,
    }

    /// <summary>
    /// DCType values are implicit, from Fns = 0 through Sfr = 7, so inserting or reordering members
    /// changes the numbers of those that follow.
    /// </summary>
    public enum DCType
    {
        [EnumDescription("ФНС")]
        Fns,
        [EnumDescription("ПФР")]
        Pfr,
        [EnumDescription("ФСС")]
        Fss,
        [EnumDescription("Росстат")]
        Stat,
        [EnumDescription("Письма")]
        Letter,
        [EnumDescription("Запросы ИОН")]
        Ion,
        [EnumDescription("Представления ФНС")]
        Fns534Submission,
        [EnumDescription("СФР")]
        Sfr
    }
}
