/*
 * Builds the serializer settings for API JSON: a contract resolver chosen by field style, null
 * properties left out on write, and a list of converters, some of them optional. Converter order
 * matters because Json.NET uses the first converter in the list whose CanConvert accepts a type.
 * For that reason the URN domain converter, added only when a repository is given, goes in first.
 * The same log is passed to the enum converter and to the error handler.
 */
using System;
using Kontur.Api.Formatters.Json.Converters;
using Kontur.Api.Urns;
using Kontur.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Kontur.Api.Formatters.Json
{
    public static class JsonSettingsProvider
    {
        public static JsonSerializerSettings GetSettings(
            IUrnRepository urnRepository = null,
            bool disableRfcDateTimeConverter = false,
            FieldResolvingStyle fieldResolvingStyle = FieldResolvingStyle.Dashed,
            ILog log = null)
        {
            var settings = new JsonSerializerSettings
            {
                ContractResolver = GetContractResolver(fieldResolvingStyle),
                NullValueHandling = NullValueHandling.Ignore
            };

            if (urnRepository != null)
                settings.Converters.Add(new JsonUrnDomainConverter(urnRepository));

            settings.Converters.Add(new JsonLinkConverter());
            settings.Converters.Add(new JsonUrnConverter());
            settings.Converters.Add(new JsonErrorConverter());

            if (!disableRfcDateTimeConverter)
                settings.Converters.Add(new JsonRfcDateTimeConverter());

            settings.Converters.Add(new JsonEnumConverter(log));
            settings.Converters.Add(new JsonIPAddressConverter());

            // This handler only logs; it leaves the error unhandled, so Json.NET still rethrows it
            // afterwards.
            settings.Error += (sender, args) => log?.Error("Serializer error: " + args.ErrorContext.Error);

            return settings;
        }

        private static JsonContractResolver GetContractResolver(FieldResolvingStyle fieldResolvingStyle)
        {
            switch (fieldResolvingStyle)
            {
                case FieldResolvingStyle.Dashed:
                    return new JsonContractResolver(NamingStyles.Dashed);
                case FieldResolvingStyle.Underscored:
                    return new JsonContractResolver(NamingStyles.Underscore);
                case FieldResolvingStyle.CamelCase:
                    return new JsonContractResolver(NamingStyles.CamelCase);
                default:
                    // Any value outside the three listed styles, such as a cast integer, fails
                    // here instead of falling back to dashed.
                    throw new Exception("Field resolving style is unsupported");
            }
        }
    }
}
