/*
 * Assembles the list of available document XSLT infos from the injected set. Every built-in info
 * is included, followed by the supplementary infos that the current licence enables by name. The
 * licence is queried on each Get call rather than cached here.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Licencing;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.Licencing;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt
{
    public class DocumentXsltInfoProvider : IDocumentXsltInfoProvider
    {
        public DocumentXsltInfoProvider([NotNull] IDocumentXsltInfo[] xsltInformations,
                                        [NotNull] ILicenceInfoProvider licenceInfoProvider,
                                        [NotNull] ILicenceSupplementaryXsltInfoConfigSerializer
                                            configSerializer)
        {
            this.xsltInformations = xsltInformations ?? throw new ArgumentNullException(nameof(xsltInformations));
            this.licenceInfoProvider = licenceInfoProvider ?? throw new ArgumentNullException(nameof(licenceInfoProvider));
            this.configSerializer = configSerializer ?? throw new ArgumentNullException(nameof(configSerializer));
        }

        /// <summary>
        /// Built-in infos come first in the returned array, in their injected order, followed by
        /// the licensed supplementary ones.
        /// </summary>
        public IDocumentXsltInfo[] Get()
        {
            return GetBuiltInXsltInformations().Concat(GetLicenceSupplementaryXsltInformations()).ToArray();
        }

        /// <summary>
        /// Infos that implement neither IBuiltInDocumentXsltInfo nor
        /// ILicenceSupplementaryDocumentXsltInfo never appear in Get's result.
        /// </summary>
        private IEnumerable<IDocumentXsltInfo> GetBuiltInXsltInformations()
        {
            return xsltInformations.Where(x => x is IBuiltInDocumentXsltInfo);
        }

        /// <summary>
        /// Returns an empty sequence, without error, when the SupplementaryXslt feature is not
        /// licensed, when its setting is null or empty, when the setting deserializes to null, or
        /// when it lists no names.
        /// </summary>
        private IEnumerable<IDocumentXsltInfo> GetLicenceSupplementaryXsltInformations()
        {
            var licenceInfo = licenceInfoProvider.GetLicenceInfo();
            if (!licenceInfo.LicencedFeatures.Contains(LicencedFeature.SupplementaryXslt))
                return Enumerable.Empty<IDocumentXsltInfo>();

            var rawConfig = licenceInfo.FindFeatureSetting(LicencedFeature.SupplementaryXslt);
            if (rawConfig == null || rawConfig.Length == 0)
                return Enumerable.Empty<IDocumentXsltInfo>();

            var config = configSerializer.DeSerializeSafely(rawConfig);
            if (config == null)
                return Enumerable.Empty<IDocumentXsltInfo>();
            if (config.Names == null || config.Names.Length == 0)
                return Enumerable.Empty<IDocumentXsltInfo>();

            // Names are matched to the info's Name case-insensitively under the invariant culture,
            // so a setting with "Extra" enables an info named "EXTRA". Names in the setting with
            // no matching info are ignored.
            var result = xsltInformations
                .Where(x => x is ILicenceSupplementaryDocumentXsltInfo)
                .Cast<ILicenceSupplementaryDocumentXsltInfo>()
                .Where(x => config.Names.Contains(x.Name, StringComparer.InvariantCultureIgnoreCase))
                .Cast<IDocumentXsltInfo>();

            return result;
        }

        private readonly ILicenceSupplementaryXsltInfoConfigSerializer configSerializer;
        private readonly IDocumentXsltInfo[] xsltInformations;
        private readonly ILicenceInfoProvider licenceInfoProvider;
    }
}
