/*
 * Maps an API docflow description DTO to the local model. Null arrays are handled per field, and
 * SFR sections are regrouped by GFV.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Converters
{
    public class DocflowDescriptionDtoToLandanexDocflowDescriptionConverter : IDocflowDescriptionDtoToLandanexDocflowDescriptionConverter
    {
        public LandaNexDocflowDescription Convert(DocflowDescriptionDTO dto)
        {
            if (dto == null)
                throw new ArgumentNullException(nameof(dto));

            // A null GFVs array becomes an empty array, but null SfrSections stays null because
            // ConvertSectionInfos returns null for it.
            return new LandaNexDocflowDescription
            {
                GFVs = dto.GFVs != null ? Array.ConvertAll(dto.GFVs, x => x) : new int[0],
                FssId = dto.FssId,
                Recipient = dto.Recipient,
                SfrSections = ConvertSectionInfos(dto.SfrSections),
                PfrRegistrationNumber = dto.PfrRegistrationNumber
            };
        }

        private List<LandaNexDocflowSfrSectionInfo> ConvertSectionInfos(SfrSection[] dtoSfrSections)
        {
            if (dtoSfrSections == null)
                return null;

            var result = new List<LandaNexDocflowSfrSectionInfo>();

            // Sections with GFVs 5, 7, 5 give two items. The item for 5 holds two subsections in
            // input order, and the item for 7 holds one. Groups follow first appearance.
            foreach (var group in dtoSfrSections.GroupBy(x => x.Gfv))
            {
                // Each period is built only when both its begin and end are set. Otherwise it is
                // null.
                var item = new LandaNexDocflowSfrSectionInfo
                {
                    Gfv = group.Key,
                    Subsections = group.Select(x => new LandaNexDocflowSfrSubsectionInfo
                    {
                        AccountingPeriod = x.PeriodBegin == null || x.PeriodEnd == null ? null : new LandaNexDatePeriod(x.PeriodBegin.Value, x.PeriodEnd.Value),
                        CorrectionPeriod = x.CorrectionPeriodBegin == null || x.CorrectionPeriodEnd == null ? null : new LandaNexDatePeriod(x.CorrectionPeriodBegin.Value, x.CorrectionPeriodEnd.Value),
                        CorrectionNumber = x.CorrectionNumber,
                        CorrectionType = x.CorrectionType
                    }).ToList()
                };

                result.Add(item);
            }

            return result;
        }
    }
}
