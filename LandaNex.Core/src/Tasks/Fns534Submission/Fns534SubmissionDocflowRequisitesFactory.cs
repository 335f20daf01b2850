/*
 * Turns the submission-specific meta info stored on a circulation into docflow requisites. A fixed
 * table maps each meta info name to a requisite path and type. Only the names found on the
 * circulation are passed to the general requisites factory. If none are found, the result is null
 * and not an empty requisites object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.DCRequisites;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission
{
    public class Fns534SubmissionDocflowRequisitesFactory : IFns534SubmissionDocflowRequisitesFactory
    {
        public Fns534SubmissionDocflowRequisitesFactory([NotNull] IDocflowRequisitesFactory docflowRequisitesFactory)
        {
            if (docflowRequisitesFactory == null)
                throw new ArgumentNullException("docflowRequisitesFactory");
            this.docflowRequisitesFactory = docflowRequisitesFactory;
        }

        /// <summary>
        /// Returns null when the circulation carries none of the mapped meta infos. Otherwise it
        /// returns whatever the general factory builds from those found.
        /// </summary>
        public Requisites CreateOrDefault([NotNull] IFns534SubmissionDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException("dc");
            // Looks up every key of the table on the circulation. NotNulls is applied so that only
            // the lookups that found something remain.
            var existedMetaInfos = requisitesInfoMap.Select(x => dc.FindMetaInfo(x.Key)).NotNulls().ToArray();
            // With no matches there is nothing to send, so callers must handle a null result.
            if (existedMetaInfos.Length < 1)
                return null;

            // The Where guards the indexer below: a found meta info whose Name is not an exact key
            // of the table is skipped instead of raising KeyNotFoundException. The sequence is
            // lazy and is enumerated only inside CreateFor.
            var dcRequisites = existedMetaInfos
                .Where(x => requisitesInfoMap.ContainsKey(x.Name))
                .Select(x => new DCRequisite(requisitesInfoMap[x.Name], x.Value));
            // For example, a meta info "subm_CorrectionNumber" with value "2" reaches the factory
            // as a DCRequisite for "correction-number" of type Int with value "2".
            return docflowRequisitesFactory.CreateFor(dcRequisites);
        }

        private readonly IDocflowRequisitesFactory docflowRequisitesFactory;

        /// <summary>
        /// Maps a meta info name to a requisite path and value type. It has 23 entries, and
        /// "subm_CorrectionNumber" is the only one typed Int. Adding a key here is enough to make
        /// CreateOrDefault pick it up.
        /// </summary>
        private static readonly IDictionary<string, RequisiteInfo> requisitesInfoMap = new Dictionary<string, RequisiteInfo>
            {
                {"subm_NumUved", new RequisiteInfo("traceability/uved-numb", RequisiteType.String)},
                {"subm_DateUved", new RequisiteInfo("traceability/uved-date", RequisiteType.String)},
                {"subm_CorrectionNumber", new RequisiteInfo("correction-number", RequisiteType.Int)},
                {"subm_FormName", new RequisiteInfo("forms/FormName", RequisiteType.String)},
                {"subm_goodsName", new RequisiteInfo("forms/goodsName", RequisiteType.String)},
                {"subm_tnved", new RequisiteInfo("forms/tnved", RequisiteType.String)},
                {"subm_okpd", new RequisiteInfo("forms/okpd", RequisiteType.String)},
                {"subm_goodsQuantity", new RequisiteInfo("forms/goodsQuantity", RequisiteType.String)},
                {"subm_goodsUnit", new RequisiteInfo("forms/goodsUnit", RequisiteType.String)},
                {"subm_goodsPriceNoNds", new RequisiteInfo("forms/goodsPriceNoNds", RequisiteType.String)},
                {"subm_notificRnpt", new RequisiteInfo("forms/notificRnpt", RequisiteType.String)},
                {"subm_documentInfo", new RequisiteInfo("forms/documentInfo", RequisiteType.String)},
                {"subm_seller", new RequisiteInfo("forms/seller", RequisiteType.String)},
                {"subm_agreementType", new RequisiteInfo("agreement-type", RequisiteType.String)},
                {"subm_prPredSved", new RequisiteInfo("prPredSved", RequisiteType.String)},
                {"subm_yearBegin", new RequisiteInfo("YearBegin", RequisiteType.String)},
                {"subm_yearEnd", new RequisiteInfo("YearEnd", RequisiteType.String)},
                {"subm_startDate", new RequisiteInfo("start-date", RequisiteType.String)},
                {"subm_endDate", new RequisiteInfo("end-date", RequisiteType.String)},
                {"subm_setInform", new RequisiteInfo("SetInform", RequisiteType.String)},
                {"subm_NameOrgSvUl", new RequisiteInfo("NameOrgSvUl", RequisiteType.String)},
                {"subm_innSvUl", new RequisiteInfo("receiver-inn", RequisiteType.String)},
                {"subm_INN", new RequisiteInfo("PayerInn", RequisiteType.String)},
            };
    }
}
