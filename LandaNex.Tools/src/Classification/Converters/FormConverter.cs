/*
 * Maps a classification library Form onto LandaNexForm, copying its identifiers and names,
 * wrapping its property dictionary, and deriving HasSections from one string property.
 */
using System;
using Kontur.FormsClassification;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Classification.Converters
{
    /// <summary>
    /// Copies classification forms into LandaNexForm and parses the section flag.
    /// </summary>
    public class FormConverter : IFormConverter
    {
        public LandaNexForm ToLandaNexForm(Form form)
        {
            if (form == null)
                throw new ArgumentNullException(nameof(form));
            
            // A missing formHasSections property means false, and a value that is not a boolean
            // throws.
            var hasSections = GetBoolAttribute(form, "formHasSections");

            return new LandaNexForm
            {
                FormatId = form.FormatId,
                Id = form.Id,
                Name = form.Name,
                Properties = new LandaNexFormAttributes(form.Properties),
                ShortName = form.ShortName,
                VariantId = form.VariantId,
                HasSections = hasSections
            };
        }

        private bool GetBoolAttribute(Form form, string attributeName)
        {
            var attributeValue = form.Properties[attributeName];
            if (attributeValue == null)
                return false;

            // bool.TryParse accepts "true" or "false" in any letter case, so "True" gives true,
            // while a value such as "1" or "yes" falls through to the ArgumentException, which
            // names the attribute and its value.
            if (bool.TryParse(attributeValue, out var boolResult))
                return boolResult;

            throw new ArgumentException("Некорректное значение атрибута '" + attributeName + "': '" + attributeValue + "'");
        }
    }
}
