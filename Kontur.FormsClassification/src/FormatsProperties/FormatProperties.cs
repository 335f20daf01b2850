/*
 * Answers questions about form properties for a numeric gfv: where a property sits in an XML
 * document, how a code maps to a value, and reading or writing values and codes in an XmlDocument.
 * Most operations first resolve a binding from the gfv, using the form that classification finds
 * and the bindingResolver. The binding's PropertiesSetName selects entries in the container's
 * properties set, which handles paths and XML reads and writes. Its ConversionsSetName selects
 * entries in the conversions set, which maps codes to values. The code-based methods convert
 * through the conversions set and then call the value-based reads and writes, and each access to
 * either set runs under a lock on that set object.
 */
namespace Kontur.FormsClassification.FormatsProperties
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;

    using Kontur.FormsClassification.Core.FormatsProperties;
    using Kontur.FormsClassification.Core.Periods;
    using Kontur.FormsClassification.Tools;

    using Vostok.Logging.Abstractions;

    /// <summary>
    /// Entry point for reading and writing form properties and converting between codes and values
    /// for a given form version gfv.
    /// </summary>
    public class FormatProperties : IFormatProperties
    {
        //Stuff
        private readonly IBindingResolver bindingResolver;
        /// <summary>
        /// Finds the form for a gfv; the form's properties feed binding resolution and
        /// GetBindedProperties, and its periods and modifiers filter period codes.
        /// </summary>
        private readonly Classification classification;
        /// <summary>
        /// Supplies the container on every read of FormatPropertiesContainer and computes the bound
        /// properties for a gfv.
        /// </summary>
        private readonly IFormatPropertiesInternal formatPropertiesInternal;
        /// <summary>
        /// Consulted only by GetTitleDescription, without any binding resolution.
        /// </summary>
        private readonly ITitleDescriptionContainer titleDescriptionContainer;

        //Ctor
        public FormatProperties(Classification classification, IFormatPropertiesInternal formatPropertiesInternal,
            ILog log, ITitleDescriptionContainer titleDescriptionContainer, IBindingResolver bindingResolver)
        {
            // The log is used only for this message and is not kept in a field.
            log.Info("FormatProperties.ctor.");
            this.classification = classification;
            this.formatPropertiesInternal = formatPropertiesInternal;
            this.titleDescriptionContainer = titleDescriptionContainer;
            this.bindingResolver = bindingResolver;
        }

        //IFormatProperties
        public FormatPropertiesContainer FormatPropertiesContainer
        {
            // Not cached: each read asks formatPropertiesInternal again, so methods that need a
            // single container copy it into a local or pass it to a private overload.
            get { return formatPropertiesInternal.FormatPropertiesContainer; }
        }


        /// <summary>
        /// The binding is resolved outside the lock and throws when the gfv has none; a property
        /// missing from the set gives null rather than an exception.
        /// </summary>
        public string GetPropertyPath(int gfv, PropertyEnum property)
        {
            var binding = ResolveBinding(gfv, FormatPropertiesContainer);
            var propertiesSet = FormatPropertiesContainer.Properties;
            
            // The shared properties set is locked around every lookup because callers share one
            // container.
            lock (propertiesSet)
            {
                var property_ = propertiesSet.GetProperty(binding.PropertiesSetName, property);
                return property_ == null ? null : property_.Path;
            }
        }

        /// <summary>
        /// Same lookup as the enum overload, but the property is named by a string and passed to
        /// the set's string overload.
        /// </summary>
        public string GetPropertyPath(int gfv, string propertyName)
        {
            var binding = ResolveBinding(gfv, FormatPropertiesContainer);
            var propertiesSet = FormatPropertiesContainer.Properties;
            lock (propertiesSet)
            {
                var property_ = propertiesSet.GetProperty(binding.PropertiesSetName, propertyName);
                return property_ == null ? null : property_.Path;
            }
        }


        /// <summary>
        /// Uses the same lookup as GetPropertyPath but returns the entry's InnerPath instead of its
        /// Path.
        /// </summary>
        public string GetPropertyInnerPath(int gfv, PropertyEnum property)
        {
            var binding = ResolveBinding(gfv, FormatPropertiesContainer);
            var propertiesSet = FormatPropertiesContainer.Properties;
            lock (propertiesSet)
            {
                var property_ = propertiesSet.GetProperty(binding.PropertiesSetName, property);
                return property_ == null ? null : property_.InnerPath;
            }
        }

        /// <summary>
        /// Only maps the gfv to a conversion set name; the lookup and its lock are in the set-name
        /// overload.
        /// </summary>
        public string GetValueForPropertyCode(int gfv, PropertyEnum property, string propertyCode)
        {
            var binding = ResolveBinding(gfv, FormatPropertiesContainer);
            // Throws InvalidOperationException through ResolveBinding when no binding matches the
            // gfv.
            return GetValueForPropertyCode(binding.ConversionsSetName, property, propertyCode);
        }

        /// <summary>
        /// Takes the set name directly and skips binding resolution, so a caller that already knows
        /// the set can convert without a gfv.
        /// </summary>
        public string GetValueForPropertyCode(string setName, PropertyEnum property, string propertyCode)
        {
            var conversionsSet = FormatPropertiesContainer.Conversions;
            lock (conversionsSet)
            {
                return conversionsSet.GetValueForCode(setName, property, propertyCode);
            }
        }


        /// <summary>
        /// Follows the same path as GetValueForPropertyCode but returns the whole list the
        /// conversions set gives for the code.
        /// </summary>
        public List<string> GetValuesForPropertyCode(int gfv, PropertyEnum property, string propertyCode)
        {
            var binding = ResolveBinding(gfv, FormatPropertiesContainer);
            var conversionsSet = FormatPropertiesContainer.Conversions;
            lock (conversionsSet)
            {
                return conversionsSet.GetValuesForCode(binding.ConversionsSetName, property, propertyCode);
            }
        }


        /// <summary>
        /// Passes the current container to the private overload, so the binding and the conversion
        /// lookup both use that one container.
        /// </summary>
        public string GetCodeForPropertyValue(int gfv, PropertyEnum property, string propertyValue)
        {
            return GetCodeForPropertyValue(gfv, property, propertyValue, FormatPropertiesContainer);
        }

        public List<string> GetCodesForPropertyValue(int gfv, PropertyEnum property, string propertyValue)
        {
            // Reads the container once so the binding and the conversions come from the same
            // container.
            var container = FormatPropertiesContainer;
            var binding = ResolveBinding(gfv, container);
            var conversionsSet = container.Conversions;
            var conversionSetName = binding.ConversionsSetName;

            // The lock is taken on the conversions of the captured container, which is the same
            // object the lookup uses.
            lock (conversionsSet)
            {
                return conversionsSet.GetCodesForValue(conversionSetName, property, propertyValue);
            }
        }

        /// <summary>
        /// Same as the gfv overload except that the set name is given directly, so no binding is
        /// resolved.
        /// </summary>
        public string GetCodeForPropertyValue(string setName, PropertyEnum property, string propertyValue)
        {
            return GetCodeForPropertyValue(setName, property, propertyValue, FormatPropertiesContainer);
        }


        /// <summary>
        /// No binding or lock is involved; the container answers for the gfv directly.
        /// </summary>
        public TitleDescription GetTitleDescription(int gfv)
        {
            return titleDescriptionContainer.GetFormTitleDescription(gfv);
        }

        /// <summary>
        /// The custom set is chosen by dataBindingName and the items within it by setName.
        /// </summary>
        public List<SetItem> GetCustomSetItems(string dataBindingName, string setName)
        {
            var customSet = FormatPropertiesContainer.GetCustomSet(dataBindingName);
            // An unknown custom set or set name gives an empty list instead of null.
            return customSet?.GetSetItems(setName) ?? new List<SetItem>();
        }

        /// <summary>
        /// The caller decides how to match: the matcher receives the full item list and the
        /// identifier, and its result is returned as is.
        /// </summary>
        public SetItem GetCustomSetItem(string dataBindingName, string setName,
            string itemIdentificator, Func<List<SetItem>, string, SetItem> matchSetItem)
        {
            var setItems = GetCustomSetItems(dataBindingName, setName);
            // The matcher is not called for an empty list, and null is returned.
            if (!setItems.Any()) return null;

            return matchSetItem(setItems, itemIdentificator);
        }

        /// <summary>
        /// The gfv-to-properties binding is computed inside formatPropertiesInternal; this method
        /// only supplies the form's properties.
        /// </summary>
        public Dictionary<string, string> GetBindedProperties(int gfv)
        {
            Form form;
            // An unknown gfv leaves form null, and null properties are passed on.
            classification.TryGetForm(gfv, out form);

            return formatPropertiesInternal.GetBindedProperties(gfv, form?.Properties);
        }

        /// <summary>
        /// Uses the current container for both the binding and the conversions set; the out value
        /// comes straight from the conversions set.
        /// </summary>
        public bool TryGetUserFriendlyDescriptionForPropertyValue(int gfv, PropertyEnum property, string propertyValue, out string userFriendlyDescription)
        {
            return TryGetUserFriendlyDescriptionForPropertyValue(gfv, property, propertyValue, out userFriendlyDescription, FormatPropertiesContainer);
        }

        public string TryGetFormatNameForProperty(int gfv, PropertyEnum property)
        {
            // Returns null when no binding resolves, where GetFormatNameForProperty throws.
            return ReadFormatNameForProperty(property, container => TryResolveBinding(gfv, container));
        }

        /// <summary>
        /// Throws InvalidOperationException when no binding resolves, but still returns null when
        /// the property is absent from the resolved set.
        /// </summary>
        public string GetFormatNameForProperty(int gfv, PropertyEnum property)
        {
            return ReadFormatNameForProperty(property, container => ResolveBinding(gfv, container));
        }

        /// <summary>
        /// Resolves the binding and reads the value from the document under the properties lock.
        /// </summary>
        public string ReadProperty(int gfv, XmlDocument document, PropertyEnum property)
        {
            return ReadProperty(gfv, document, property, FormatPropertiesContainer);
        }

        /// <summary>
        /// Returns the properties set's dictionary of every property it reads for the gfv's set.
        /// </summary>
        public Dictionary<string, string> ReadAllProperties(int gfv, XmlDocument document)
        {
            return ReadAllProperties(gfv, document, FormatPropertiesContainer);
        }

        public string ReadCode(int gfv, XmlDocument document, PropertyEnum property)
        {
            // The property value is read first, then converted to a code with the conversion set
            // from the same gfv binding.
            var value = ReadProperty(gfv, document, property, FormatPropertiesContainer);
            var conversionsSet = FormatPropertiesContainer.Conversions;
            var binding = ResolveBinding(gfv, FormatPropertiesContainer);
            // The value read above is passed on unchanged, even when it is null, and how it
            // converts is decided by the conversions set.
            lock (conversionsSet)
            {
                return conversionsSet.GetCodeForValue(binding.ConversionsSetName, property, value);
            }
        }

        /// <summary>
        /// Reads every property value, converts all of them with one conversions call, and then
        /// overwrites each entry of the same dictionary with its code.
        /// </summary>
        public Dictionary<string, string> ReadAllCodes(int gfv, XmlDocument document)
        {
            var values = ReadAllProperties(gfv, document, FormatPropertiesContainer);
            // The pairs keep a fixed order so the returned codes line up with them by index.
            var valuesPairs = new List<KeyValuePair<string, string>>();
            foreach (var pair in values)
                valuesPairs.Add(pair);
            var conversionsSet = FormatPropertiesContainer.Conversions;
            var binding = ResolveBinding(gfv, FormatPropertiesContainer);
            List<string> codes;
            lock (conversionsSet)
            {
                codes = conversionsSet.GetCodesForAllValues(binding.ConversionsSetName, valuesPairs);
            }
            // The loop walks the pair list rather than the dictionary, so assigning into values
            // does not change a collection being enumerated. For example, two read entries give
            // two pairs, and codes[0] and codes[1] replace their values in pair order.
            for (var i = 0; i < valuesPairs.Count; i++)
                values[valuesPairs[i].Key] = codes[i];
            return values;
        }

        /// <summary>
        /// Delegates with the current container; the binding is resolved inside the private
        /// overload.
        /// </summary>
        public void WriteProperty(int gfv, XmlDocument document, PropertyEnum property, string propertyValue)
        {
            WriteProperty(gfv, document, property, propertyValue, FormatPropertiesContainer);
        }

        /// <summary>
        /// Delegates with the current container; the whole dictionary is written under a single
        /// properties lock.
        /// </summary>
        public void WriteAllProperties(int gfv, XmlDocument document, Dictionary<string, string> propertiesValues)
        {
            WriteAllProperties(gfv, document, propertiesValues, FormatPropertiesContainer);
        }

        /// <summary>
        /// Resolves the binding here for the conversion and again inside WriteProperty for the
        /// write.
        /// </summary>
        public void WriteCode(int gfv, XmlDocument document, PropertyEnum property, string propertyCode)
        {
            var binding = ResolveBinding(gfv, FormatPropertiesContainer);
            string propertyValue;
            var conversionsSet = FormatPropertiesContainer.Conversions;
            lock (conversionsSet)
            {
                // A code is turned into its value under the conversion lock before the write,
                // which takes the properties lock separately.
                propertyValue = conversionsSet.GetValueForCode(binding.ConversionsSetName, property, propertyCode);
            }
            // The converted value is written through the same path as WriteProperty, so a null
            // conversion result is passed into the write as is.
            WriteProperty(gfv, document, property, propertyValue, FormatPropertiesContainer);
        }

        /// <summary>
        /// Lists each period conversion in the gfv's conversion set whose code parses as a
        /// PeriodDescriptor that suits the form, and pairs each descriptor with the conversion's
        /// value and the gfv.
        /// </summary>
        internal List<CodeWithDescriptor> GetAllCodesWithDescriptorSuitableFor(int gfv)
        {
            var container = FormatPropertiesContainer;
            var binding = ResolveBinding(gfv, container);
            var conversionsSet = container.Conversions;
            var conversionSetName = binding.ConversionsSetName;
            // Conversion items for the period are found by the lowercase enum name, "period".
            var periodPropertyName = PropertyEnum.Period.ToString().ToLower();
            // GetForm is used directly here, unlike TryGetForm elsewhere, so an unknown gfv is not
            // handled quietly.
            var form = classification.GetForm(gfv);
            // Modifiers and periods come from the form, not from the conversions set, so they are
            // gathered before the lock.
            var formModifiers = form.GetPeriodModifiers();
            var formPeriods = form.GetPeriods();

            lock (conversionsSet)
            {
                var codesWithDescriptors = new List<CodeWithDescriptor>();
                var propertyConversions = conversionsSet.GetSetItems(conversionSetName);
                // Where is lazy, so this filter runs during the foreach below and stays inside the
                // lock.
                var properties = propertyConversions.Where(item => item.MatchName(periodPropertyName));
                foreach (var propertyConversion in properties)
                {
                    PeriodDescriptor descriptor;
                    // Codes that do not parse as period descriptors, or do not suit the form's
                    // periods and modifiers, are skipped.
                    if (PeriodDescriptor.TryParse(propertyConversion.Code, out descriptor) && descriptor.IsSuitableFor(formPeriods, formModifiers))
                        codesWithDescriptors.Add(new CodeWithDescriptor(descriptor, propertyConversion.Value, gfv));
                }
                return codesWithDescriptors;
            }
        }


        /// <summary>
        /// Converts every code to its value with one call and then writes them all through the
        /// value-based write path.
        /// </summary>
        public void WriteAllCodes(int gfv, XmlDocument document, Dictionary<string, string> propertiesCodes)
        {
            var binding = ResolveBinding(gfv, FormatPropertiesContainer);
            var valuesPairs = new List<KeyValuePair<string, string>>();
            // The pair list fixes an order so that the values returned below can be matched back
            // by index.
            foreach (var pair in propertiesCodes)
                valuesPairs.Add(pair);
            var conversionsSet = FormatPropertiesContainer.Conversions;
            List<string> values;
            lock (conversionsSet)
            {
                // Values are paired back by index with the codes, so the converter must return one
                // value per pair.
                values = conversionsSet.GetValuesForAllCodes(binding.ConversionsSetName, valuesPairs);
            }
            // A fresh dictionary is built, so the caller's propertiesCodes is left unchanged,
            // unlike ReadAllCodes, which overwrites its own dictionary.
            var propertiesValues = new Dictionary<string, string>();
            for (var i = 0; i < valuesPairs.Count; i++)
                propertiesValues[valuesPairs[i].Key] = values[i];
            WriteAllProperties(gfv, document, propertiesValues, FormatPropertiesContainer);
        }


        /// <summary>
        /// Resolves the binding against the given container, so the binding and the conversion
        /// lookup use the same container.
        /// </summary>
        private string GetCodeForPropertyValue(int gfv, PropertyEnum property, string propertyValue, FormatPropertiesContainer container)
        {
            var binding = ResolveBinding(gfv, container);
            return GetCodeForPropertyValue(binding.ConversionsSetName, property, propertyValue, container);
        }

        /// <summary>
        /// Only this overload locks, and it locks the given container's conversions set rather than
        /// re-reading the property.
        /// </summary>
        private string GetCodeForPropertyValue(string setName, PropertyEnum property, string propertyValue, FormatPropertiesContainer container)
        {
            var conversionsSet = container.Conversions;
            lock (conversionsSet)
            {
                return conversionsSet.GetCodeForValue(setName, property, propertyValue);
            }
        }

        /// <summary>
        /// Only the period property has a dictionary; the cumulative flag chooses between running
        /// totals and single periods.
        /// </summary>
        internal Dictionary<int, string> GetDictionaryForProperty(TitleDescription formTitleDesc, PropertyEnum property)
        {
            // Only the Period property has a case; every other property reaches the empty result
            // below.
            switch (property)
            {
                case PropertyEnum.Period:
                    // The checks run in the order monthly, quarterly, yearly, halfyear, decadly,
                    // weekly, so the first true flag wins. For example, a cumulative quarterly
                    // form gets CumulativeQuartersNames, and a form flagged both monthly and
                    // quarterly gets the months dictionary.
                    if (formTitleDesc.IsCumulative)
                    {
                        if (formTitleDesc.IsMonthly) return Dictionaries.CumulativeMonthsNames;
                        if (formTitleDesc.IsQuarterly) return Dictionaries.CumulativeQuartersNames;
                        // Yearly forms share one dictionary whether cumulative or not.
                        if (formTitleDesc.IsYearly) return Dictionaries.YearNames;
                        if (formTitleDesc.IsHalfyear) return Dictionaries.CumulativeHalfyearNames;
                        if (formTitleDesc.IsDecadly) return Dictionaries.CumulativeDecadeNames;
                        if (formTitleDesc.IsWeekly) return Dictionaries.CumulativeWeekNames;
                    }
                    else
                    {
                        if (formTitleDesc.IsMonthly) return Dictionaries.MonthsNames;
                        if (formTitleDesc.IsQuarterly) return Dictionaries.QuartersNames;
                        if (formTitleDesc.IsYearly) return Dictionaries.YearNames;
                        if (formTitleDesc.IsHalfyear) return Dictionaries.HalfyearNames;
                        if (formTitleDesc.IsDecadly) return Dictionaries.DecadeNames;
                        if (formTitleDesc.IsWeekly) return Dictionaries.WeekNames;
                    }
                    // A period form with none of the six flags set reaches here and gets the empty
                    // dictionary.
                    break;
            }
            // Unknown properties and period kinds give a new empty dictionary, never null.
            return new Dictionary<int, string>();
        }

        /// <summary>
        /// The binding and the conversions both come from the container passed in, which is read
        /// once by the public overload.
        /// </summary>
        private bool TryGetUserFriendlyDescriptionForPropertyValue(int gfv, PropertyEnum property, string propertyValue,
            out string userFriendlyDescription, FormatPropertiesContainer container)
        {
            var binding = ResolveBinding(gfv, container);
            var conversionsSet = container.Conversions;
            // This lookup takes the conversions lock like every other conversion access.
            lock (conversionsSet)
            {
                var found = conversionsSet.TryGetUserFriendlyDescriptionForPropertyValue(binding.ConversionsSetName, property,
                    propertyValue, out userFriendlyDescription);
                return found;
            }
        }

        /// <summary>
        /// The binding function lets the throwing and non-throwing public methods share this body;
        /// a null binding ends the call early with null.
        /// </summary>
        private string ReadFormatNameForProperty(PropertyEnum property, Func<FormatPropertiesContainer, FormatBindingResult> bindingFunc)
        {
            var container = FormatPropertiesContainer;
            var binding = bindingFunc(container);
            if (binding == null) return null;
            // Reads the container property again rather than using the captured container, so a
            // swap between calls can mix two containers.
            var propertiesSet = FormatPropertiesContainer.Properties;
            lock (propertiesSet)
            {
                var formatProperty = propertiesSet.GetProperty(binding.PropertiesSetName, property);
                return formatProperty?.FormatName;
            }
        }


        /// <summary>
        /// The binding is resolved before the properties lock, so resolution runs outside it, and
        /// only the document read is locked.
        /// </summary>
        private string ReadProperty(int gfv, XmlDocument document, PropertyEnum property, FormatPropertiesContainer container)
        {
            var binding = ResolveBinding(gfv, container);
            var properties = container.Properties;
            lock (properties)
            {
                return properties.ReadProperty(document, binding.PropertiesSetName, property);
            }
        }

        private Dictionary<string, string> ReadAllProperties(int gfv, XmlDocument document, FormatPropertiesContainer container)
        {
            var binding = ResolveBinding(gfv, container);
            var properties = container.Properties;
            lock (properties)
            {
                // The dictionary from the properties set is returned as is, and ReadAllCodes later
                // overwrites its entries with codes.
                return properties.ReadAllProperties(document, binding.PropertiesSetName);
            }
        }

        private void WriteProperty(int gfv, XmlDocument document, PropertyEnum property, string propertyValue,
            FormatPropertiesContainer container)
        {
            // Callers such as WriteCode have already resolved the binding once, so a write
            // resolves it a second time here.
            var binding = ResolveBinding(gfv, container);
            var properties = container.Properties;
            lock (properties)
            {
                properties.WriteProperty(document, binding.PropertiesSetName, property, propertyValue);
            }
        }

        private void WriteAllProperties(int gfv, XmlDocument document,
            Dictionary<string, string> propertiesValues, FormatPropertiesContainer container)
        {
            var binding = ResolveBinding(gfv, container);
            var properties = container.Properties;
            lock (properties)
            {
                // All values go to the set in one call under a single lock rather than one lock
                // per property.
                properties.WriteAllProperties(document, binding.PropertiesSetName, propertiesValues);
            }
        }

        /// <summary>
        /// The throwing counterpart used by the read, write and conversion paths. For example, gfv
        /// 42 with no binding gives "Not able to resolve properties binding for gfv = '42'".
        /// </summary>
        internal FormatBindingResult ResolveBinding(int gfv, FormatPropertiesContainer container)
        {
            var result = TryResolveBinding(gfv, container);

            // A missing binding is an error here; TryResolveBinding returns null instead.
            if (result == null)
                throw new InvalidOperationException(string.Format("Not able to resolve properties binding for gfv = '{0}'",
                    gfv));

            return result;
        }

        internal FormatBindingResult TryResolveBinding(int gfv, FormatPropertiesContainer container)
        {
            Form form;
            // The bool that TryGetForm returns is not checked; only the form out value is used
            // below.
            classification.TryGetForm(gfv, out form);

            // The form may be unknown; the resolver then gets null properties.
            return bindingResolver.TryResolveBinding(gfv, form?.Properties, container);
        }
    }
}
