/*
 * Builds a LandaNexDocflow from an IBadDCInfo record. The account identifiers, organization id,
 * docflow id and last change time are copied across. The docflow type comes from the injected type
 * mark converter, and the GFVs come from the injected extractor.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.BadDCs.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.JobCreation
{
    public class LandaNexDocflowConverter : IKELiteDocflowConverter
    {
        public LandaNexDocflowConverter(
            [NotNull] IPackageInfoTypeMarkConverter packageInfoTypeMarkConverter,
            [NotNull] IGfvExtractor gfvExtractor)
        {
            this.packageInfoTypeMarkConverter = packageInfoTypeMarkConverter ?? throw new ArgumentNullException(nameof(packageInfoTypeMarkConverter));
            this.gfvExtractor = gfvExtractor ?? throw new ArgumentNullException(nameof(gfvExtractor));
        }

        /// <summary>
        /// The result always has a non-null StateDescription with an empty transaction type array,
        /// and a non-null Description holding whatever the extractor returned.
        /// </summary>
        public LandaNexDocflow Convert(IBadDCInfo badDC)
        {
            if (badDC == null)
                throw new ArgumentNullException(nameof(badDC));
            // OrgId is nullable on the record but required on the docflow, so a record without one
            // is rejected here instead of producing a docflow with a default organization id.
            if (!badDC.OrgId.HasValue)
                throw new ArgumentException("Отсутствует идентификатор организации", nameof(badDC));
            var account = badDC.Account;
            // Only values are copied, and nothing is looked up beyond the two injected
            // collaborators. Any exception they throw, such as an unknown type mark, passes
            // straight out of Convert.
            return new LandaNexDocflow
                {
                    PortalUserId = account.PortalUserId,
                    AbonentId = account.AbonentId,
                    UserId = account.UserId,
                    OrganizationId = badDC.OrgId.Value,
                    Type = packageInfoTypeMarkConverter.ConvertPackageInfoTypeMarkToDocflowType(badDC.PackageInfoTypeMark),
                    Id = badDC.DocumentCirculationId,
                    StateDescription = new LandaNexDocflowStateDescription
                        {
                            TransactionTypes = new string[0]
                        },
                    Description = new LandaNexDocflowDescription
                        {
                            GFVs = gfvExtractor.ExtractGFVsFrom(badDC)
                        },
                    LastChangeDateTimeUTC = badDC.LastChangeDateTimeUTC,
                };
        }

        private readonly IPackageInfoTypeMarkConverter packageInfoTypeMarkConverter;
        private readonly IGfvExtractor gfvExtractor;
    }
}
