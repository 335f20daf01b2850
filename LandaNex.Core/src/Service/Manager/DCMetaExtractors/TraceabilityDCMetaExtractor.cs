/*
 * Overrides the base class's Knds and MetaNameToSelectorMap so that two KNDs, 1169011 and 1169008,
 * share one set of metadata selectors. Each selector reads one string from the document's
 * AdditionalProperties when invoked.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.DCMetaExtractors
{
    public class TraceabilityDCMetaExtractor : Fns534SubmissionDCMetaExtractorBase
    {
        /// <summary>
        /// Both codes map to the same selector table below, so any change to it affects both
        /// document kinds.
        /// </summary>
        public override IEnumerable<string> Knds => new[]
            {
                "1169011",
                "1169008",
            };

        /// <summary>
        /// Key names do not follow the property names. For example, subm_NumUved reads
        /// NoticeNumber, subm_DateUved reads NoticeDate, and subm_notificRnpt reads
        /// NotificationRnpt. Renaming a property therefore leaves the metadata name unchanged, and
        /// each key must be edited on its own.
        /// </summary>
        protected override IDictionary<string, Func<LandaNexFnsDocument, string>> MetaNameToSelectorMap { get; } =
            new Dictionary<string, Func<LandaNexFnsDocument, string>>
                {
                    {"subm_NumUved", doc => doc.AdditionalProperties.NoticeNumber},
                    {"subm_DateUved", doc => doc.AdditionalProperties.NoticeDate},
                    {"subm_CorrectionNumber", doc => doc.AdditionalProperties.CorrectionNumber},
                    {"subm_FormName", doc => doc.AdditionalProperties.FormName},
                    {"subm_goodsName", doc => doc.AdditionalProperties.GoodsName},
                    {"subm_tnved", doc => doc.AdditionalProperties.Tnved},
                    {"subm_okpd", doc => doc.AdditionalProperties.Okpd},
                    {"subm_goodsQuantity", doc => doc.AdditionalProperties.GoodsQuantity},
                    {"subm_goodsUnit", doc => doc.AdditionalProperties.GoodsUnit},
                    {"subm_goodsPriceNoNds", doc => doc.AdditionalProperties.GoodsPriceNoNds},
                    {"subm_notificRnpt", doc => doc.AdditionalProperties.NotificationRnpt},
                    {"subm_documentInfo", doc => doc.AdditionalProperties.DocumentInfo},
                    {"subm_seller", doc => doc.AdditionalProperties.Seller},
                };
    }
}
