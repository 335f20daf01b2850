/*
 * Looks up classification forms by version number, by format number or by resolving document
 * content. Each result is converted into a LandaNexForm through the injected converter.
 */
using System;
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification.Converters;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification.Data;
using Kontur.FormsClassification.Core;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Classification
{
    /// <summary>
    /// Turns classification lookups into LandaNexForm objects. Every call reads the provider's
    /// current snapshot.
    /// </summary>
    public class LandaNexFormGetter : IKELiteFormGetter
    {
        private readonly IClassificationProvider classificationProvider;
        private readonly IFormConverter formConverter;

        public LandaNexFormGetter([NotNull] IClassificationProvider classificationProvider,
            [NotNull] IFormConverter formConverter)
        {
            this.classificationProvider = classificationProvider ?? throw new ArgumentNullException(nameof(classificationProvider));
            this.formConverter = formConverter ?? throw new ArgumentNullException(nameof(formConverter));
        }

        public LandaNexForm GetFormForGFV(int gfv)
        {
            var form = classificationProvider.Snapshot.Classification.GetForm(gfv);
            return formConverter.ToLandaNexForm(form);
        }

        public LandaNexForm GetFormForGF(int gf)
        {
            var format = classificationProvider.Snapshot.Classification.GetFormat(gf);
            // The format object goes through the same ToLandaNexForm conversion as a form.
            return formConverter.ToLandaNexForm(format);
        }

        public LandaNexForm GetForm(int gfv)
        {
            // Numbers whose decimal text ends in "00" are treated as format numbers: 101000 goes
            // to GetFormForGF, while 101012 goes to GetFormForGFV.
            if(!gfv.ToString().EndsWith("00"))
                return GetFormForGFV(gfv);
            
            return GetFormForGF(gfv);
        }

        public LandaNexForm GetForm(Stream content)
        {
            if (content == null)
                throw new ArgumentNullException(nameof(content));

            var form = classificationProvider.Snapshot.Resolver.Resolve(content);
            return formConverter.ToLandaNexForm(form);
        }
    }
}
