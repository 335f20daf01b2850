/*
 * Overrides the base class's Knds and MetaNameToSelectorMap for documents with KND 1110058. Each
 * map entry pairs a subm_-prefixed metadata name with a selector that reads one string from the
 * document's AdditionalProperties. The selectors run only when they are invoked, not when the map
 * is built.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.DCMetaExtractors
{
    public class TaxSecretDCMetaExtractor : Fns534SubmissionDCMetaExtractorBase
    {
        /// <summary>
        /// A new single-element array is returned on every read.
        /// </summary>
        public override IEnumerable<string> Knds => new[] {"1110058"};

        /// <summary>
        /// The auto-property initializer builds this map once per instance. To add a field, add a
        /// key and a selector here.
        /// </summary>
        protected override IDictionary<string, Func<LandaNexFnsDocument, string>> MetaNameToSelectorMap { get; } =
            new Dictionary<string, Func<LandaNexFnsDocument, string>>
                {
                    {"subm_agreementType", doc => doc.AdditionalProperties.AgreementType},
                    {"subm_prPredSved", doc => doc.AdditionalProperties.PrPredSved},
                    {"subm_yearBegin", doc => doc.AdditionalProperties.YearBegin},
                    {"subm_yearEnd", doc => doc.AdditionalProperties.YearEnd},
                    {"subm_startDate", doc => doc.AdditionalProperties.StartDate},
                    {"subm_endDate", doc => doc.AdditionalProperties.EndDate},
                    {"subm_setInform", doc => doc.AdditionalProperties.SetInform},
                    {"subm_NameOrgSvUl", doc => doc.AdditionalProperties.NameOrgSvUl},
                    {"subm_innSvUl", doc => doc.AdditionalProperties.InnSvUl},
                    {"subm_INN", doc => doc.AdditionalProperties.INN},
                };
    }
}
