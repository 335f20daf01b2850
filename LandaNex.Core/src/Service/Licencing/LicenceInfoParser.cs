/*
 * Turns a licence archive stream into LicenceInfo. The archive parser yields entries by name.
 * splash.png, title.txt and features.xml are each optional, but any of them that is present must
 * have a matching entry with ".sig" appended, and that signature must verify over its exact bytes
 * before the injected parser sees it. Then each entry ending in ".setting" whose name prefix is a
 * known feature code is verified the same way and stored as that feature's raw setting bytes. A
 * single missing or failing signature throws and aborts the whole parse.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Licencing
{
    internal class LicenceInfoParser
    {
        public LicenceInfoParser([NotNull] Func<System.IO.Stream, IDictionary<string, byte[]>> archiveParser,
                                 [NotNull] Func<byte[], Image> splashParser,
                                 [NotNull] Func<byte[], string> mainWindowTitlePostfixParser,
                                 [NotNull] ILicencedFeaturesParser licencedFeaturesParser,
                                 [NotNull] Func<byte[], byte[], bool> signatureVerifier)
        {
            if(archiveParser == null)
                throw new ArgumentNullException(nameof(archiveParser));
            if(splashParser == null)
                throw new ArgumentNullException(nameof(splashParser));
            if(mainWindowTitlePostfixParser == null)
                throw new ArgumentNullException(nameof(mainWindowTitlePostfixParser));
            if(licencedFeaturesParser == null)
                throw new ArgumentNullException(nameof(licencedFeaturesParser));
            if(signatureVerifier == null)
                throw new ArgumentNullException(nameof(signatureVerifier));
            this.archiveParser = archiveParser;
            this.splashParser = splashParser;
            this.mainWindowTitlePostfixParser = mainWindowTitlePostfixParser;
            this.licencedFeaturesParser = licencedFeaturesParser;
            this.signatureVerifier = signatureVerifier;
        }

        [NotNull]
        public ILicenceInfo Parse([NotNull] System.IO.Stream content)
        {
            var files = archiveParser(content);
            var splashImage = Extract(files, "splash.png", splashParser);
            var mainWindowPostfix = Extract(files, "title.txt", mainWindowTitlePostfixParser);
            // Without features.xml the licence grants no features, so the list falls back to empty
            // rather than null.
            var licencedFeatures = Extract(files, "features.xml", licencedFeaturesParser.Parse) ?? new List<LicencedFeature>();
            var featureSettings = FindSettings(files);
            return new LicenceInfo(splashImage, mainWindowPostfix, licencedFeatures, featureSettings);
        }

        private Dictionary<LicencedFeature, byte[]> FindSettings(IDictionary<string, byte[]> files)
        {
            var result = new Dictionary<LicencedFeature, byte[]>();
            foreach(var file in files)
            {
                var key = file.Key;
                // Signature entries such as AutoION.setting.sig end in .sig, not .setting, so they
                // are not taken as settings themselves.
                if(key.EndsWith(settingExtension))
                {
                    // For AutoION.setting, the prefix AutoION is looked up case-insensitively. An
                    // unknown prefix is skipped without any signature check.
                    var feature = licencedFeaturesParser.FindFeatureByCode(key.Substring(0, key.Length - settingExtension.Length));
                    if(feature != null)
                    {
                        var value = Extract(files, key, bytes => bytes);
                        // Two entries that resolve to the same feature, for example names
                        // differing only in letter case, make Add throw.
                        result.Add(feature, value);
                    }
                }
            }
            return result;
        }

        [CanBeNull]
        private T Extract<T>([NotNull] IDictionary<string, byte[]> files, [NotNull] string key, [NotNull] Func<byte[], T> parser) where T : class
        {
            byte[] fileContent;
            if(files.TryGetValue(key, out fileContent))
            {
                // The signature is fetched and checked before parsing, so parsers only receive
                // verified bytes. A missing .sig entry throws instead of skipping the file.
                var signatureData = GetSignatureData(files, key);
                CheckSignature(fileContent, signatureData, key);
                return parser(fileContent);
            }
            // Null here means the entry is absent, which callers treat as an unset value.
            return null;
        }

        [NotNull]
        private static byte[] GetSignatureData([NotNull] IDictionary<string, byte[]> files, [NotNull] string key)
        {
            byte[] signatureData;
            // For title.txt, the expected signature entry is title.txt.sig.
            var signatureKey = key + ".sig";
            if(!files.TryGetValue(signatureKey, out signatureData))
                throw new LicenceSignatureNotConfirmedException(signatureKey);
            return signatureData;
        }

        private void CheckSignature([NotNull] byte[] data, [NotNull] byte[] signature, [NotNull] string entryName)
        {
            if(!signatureVerifier(data, signature))
                throw new LicenceSignatureNotConfirmedException(entryName);
        }

        [NotNull]
        private readonly Func<System.IO.Stream, IDictionary<string, byte[]>> archiveParser;

        [NotNull]
        private readonly Func<byte[], Image> splashParser;

        [NotNull]
        private readonly Func<byte[], string> mainWindowTitlePostfixParser;

        [NotNull]
        private readonly Func<byte[], byte[], bool> signatureVerifier;

        [NotNull]
        private readonly ILicencedFeaturesParser licencedFeaturesParser;

        private const string settingExtension = ".setting";
    }
}
