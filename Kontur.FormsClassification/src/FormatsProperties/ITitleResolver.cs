/*
 * Connects title instances to forms. It finds the variants that match a title, converts instances
 * between normalised and denormalised forms for a gfv, and resolves them from a stream or an XML
 * document. It also derives the previous period.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Kontur.FormsClassification.FormatsProperties
{
    public interface ITitleResolver
    {
        TitleDescription GetFormatTitleDescription(int gf);
        TitleDescription GetFormTitleDescription(int gfv);
        /// <summary>
        /// Variants can be searched within one gf or within a given list of gfvs.
        /// </summary>
        List<int> GetVariants(int gf, TitleInstance titleInstance);
        List<int> GetVariants(List<int> gfvs, TitleInstance titleInstance);
        List<int> GetVariants(int gf, int year, int periodValue);
        TitleInstance NormalizeTitleInstance(int gfv, TitleInstance titleInstance);
        TitleInstance? Parse(string serializedPeriod);
        Dictionary<string, string> GetClientDefaultValues(int gfv, string serializedPeriodInstane);
        Dictionary<string, string> GetClientDefaultValues(int gfv, TitleInstance titleInstance);
        TitleInstance ResolveTitleInstance(Stream stream);
        TitleInstance ResolveTitleInstance(int gfv, Stream stream);
        TitleInstance ResolveTitleInstance(int gfv, XmlDocument document);
        bool TryGetForPreviousPeriod(int gfv, TitleInstance currentTitleInstance, out TitleInstance previousTitleInstance);

        /// <summary>
        /// This overload passes the year and period code in and out as strings instead of as a
        /// TitleInstance.
        /// </summary>
        bool TryGetForPreviousPeriod(int gfv, string currentYearStr, string currentPeriodCode, out string previousYear,
            out string previousPeriodCode);
        TitleInstance Denormalize(int gfv, TitleInstance titleInstance);
    }
}
