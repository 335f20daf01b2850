/*
 * Holds one licence's splash image, window title suffix, licensed features and per-feature setting
 * bytes as an immutable value. It copies every mutable input on construction and returns copies of
 * images and setting bytes on each read, so neither the builder nor later readers can change the
 * stored state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Licencing
{
    [Immutable]
    public class LicenceInfo : ILicenceInfo
    {
        public LicenceInfo([CanBeNull] Image splashImage,
                           [CanBeNull] string mainWindowTitlePostFix,
                           [NotNull] IList<LicencedFeature> licencedFeatures,
                           [NotNull] IDictionary<LicencedFeature, byte[]> featureSettings)
        {
            if(licencedFeatures == null)
                throw new ArgumentNullException("licencedFeatures");
            if(featureSettings == null)
                throw new ArgumentNullException("featureSettings");
            // A null splash image stays null. Otherwise the stored image is a clone, so disposing
            // or editing the passed image does not affect this object.
            if(splashImage != null)
                this.splashImage = (Image)splashImage.Clone();
            this.mainWindowTitlePostFix = mainWindowTitlePostFix;
            this.featureSettings = new Dictionary<LicencedFeature, byte[]>(featureSettings.Count);
            // Each byte array is copied into a fresh dictionary, so later changes to the caller's
            // arrays do not show here.
            foreach(var kvp in featureSettings)
            {
                var value = new byte[kvp.Value.Length];
                kvp.Value.CopyTo(value, 0);
                this.featureSettings.Add(kvp.Key, value);
            }
            var licencedFeaturesList = new List<LicencedFeature>(licencedFeatures.Count);
            licencedFeaturesList.AddRange(licencedFeatures);
            this.licencedFeatures = new ReadOnlyCollection<LicencedFeature>(licencedFeaturesList);
        }

        public byte[] FindFeatureSetting(LicencedFeature feature)
        {
            byte[] value;
            // TryGetValue leaves value null for a missing feature, so an absent setting returns
            // null.
            featureSettings.TryGetValue(feature, out value);
            if(value == null)
                return null;
            var result = new byte[value.Length];
            value.CopyTo(result, 0);
            return result;
        }

        [CanBeNull]
        public Image SplashImage
        {
            get
            {
                if(splashImage == null)
                    return null;
                // Each read returns a new clone, which the caller owns and may dispose.
                return (Image)splashImage.Clone();
            }
        }

        [CanBeNull]
        public string MainWindowTitlePostFix { get { return mainWindowTitlePostFix; } }

        [NotNull]
        public ReadOnlyCollection<LicencedFeature> LicencedFeatures { get { return licencedFeatures; } }

        [CanBeNull]
        private readonly Image splashImage;

        [CanBeNull]
        private readonly string mainWindowTitlePostFix;

        private readonly Dictionary<LicencedFeature, byte[]> featureSettings;

        [NotNull]
        private readonly ReadOnlyCollection<LicencedFeature> licencedFeatures;
    }
}
