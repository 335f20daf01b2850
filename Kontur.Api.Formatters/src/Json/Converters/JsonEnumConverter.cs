/*
 * Converts enums to and from JSON strings made from member names passed through a naming function,
 * dashed by default, so a member named ReadWrite is written as "read-write". For each enum type, a
 * contract holding resolved names, numeric values, the underlying type and the flags marker is
 * built once by reflection and cached. Reading and writing both look names up in that contract. On
 * read, a string is matched by name or, for flags enums, split on the separator and OR-ed
 * together, while an integer token is taken as the raw number. On write, an exact member match
 * wins, and flags values fall back to a separator-joined list of names.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Kontur.Logging;
using Newtonsoft.Json;

namespace Kontur.Api.Formatters.Json.Converters
{
    public class JsonEnumConverter : JsonConverter
    {
        /// <summary>
        /// Caches one contract per enum type and is shared by every call on this converter
        /// instance, so it has to tolerate concurrent reads and writes.
        /// </summary>
        private readonly ConcurrentDictionary<Type, JsonEnumContract> contractsMap;
        /// <summary>
        /// Applied to each member name when a contract is built, so the JSON names are the resolved
        /// forms, not the C# identifiers.
        /// </summary>
        private readonly Func<string, string> nameResolver;
        /// <summary>
        /// Joins the names of combined flags on write and splits them on read, so the same string
        /// serves both directions.
        /// </summary>
        private readonly string separator;
        /// <summary>
        /// Set only by the first constructor and stays null through the other; every use goes
        /// through ?., so warnings are then simply skipped.
        /// </summary>
        private readonly ILog log;

        /// <summary>
        /// Chains to dashed names with a single space separator, so Read=1 and Write=2 combined are
        /// written as "read write".
        /// </summary>
        public JsonEnumConverter(ILog log = null)
            : this(NamingStyles.Dashed, " ")
        {
            this.log = log;
        }
        
        /// <summary>
        /// Null arguments throw ArgumentNullException before any state is set.
        /// </summary>
        public JsonEnumConverter(Func<string, string> nameResolver, string separator)
        {
            if (nameResolver == null)
                throw new ArgumentNullException(nameof(nameResolver));

            if (separator == null)
                throw new ArgumentNullException(nameof(separator));

            this.nameResolver = nameResolver;
            this.separator = separator;

            contractsMap = new ConcurrentDictionary<Type, JsonEnumContract>();
        }

        public override bool CanConvert(Type objectType)
            => objectType.IsEnum;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null is an error here, not the zero value.
            if (reader.TokenType == JsonToken.Null)
                throw new JsonSerializationException($"Cannot convert null value to {objectType}.");

            var contract = GetEnumContract(objectType);
            // Stays 0 when a name is not recognized, so "blue" against an enum without that name
            // yields 0 and a warning, not an exception.
            long value = 0;
            if (reader.TokenType == JsonToken.String)
            {
                var readerValue = reader.Value.ToString();
                if (!contract.IsFlag)
                {
                    var enumValue = FindEnumValue(contract, readerValue);
                    if (enumValue.HasValue)
                        value = enumValue.Value;
                    else
                        log?.Warn($"Enumerable value \"{readerValue}\" of type \"{contract.ValueType}\" is invalid.");
                }
                else
                {
                    // Empty pieces from doubled separators are dropped, and each piece is trimmed
                    // in FindEnumValue; "read  write" with Read=1 and Write=2 ORs to 3, and
                    // unknown pieces are skipped.
                    var nameValues = readerValue.Split(new [] { separator }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var nameValue in nameValues)
                    {
                        var enumValue = FindEnumValue(contract, nameValue);
                        if (enumValue.HasValue)
                            value |= enumValue.Value;
                        else
                            log?.Warn($"Enumerable name \"{nameValue}\" of type \"{contract.ValueType}\" is invalid.");
                    }
                }
            }
            else if (reader.TokenType == JsonToken.Integer)
                value = (long)reader.Value;
            else
                throw new JsonSerializationException($"Unexpected token {reader.TokenType} when parsing enum.");

            // The long is narrowed to the enum's underlying type before boxing; a number outside
            // that type's range, such as 300 for a byte-based enum, makes Convert.ChangeType throw
            // OverflowException.
            return Enum.ToObject(contract.ValueType, Convert.ChangeType(value, contract.UnderlyingType));
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            var valueType = value.GetType();
            var contract = GetEnumContract(valueType);

            // Widened to long so that members of any underlying type compare against the cached
            // item values.
            var lValue = Convert.ToInt64(value);
            string name = null;
            // An exact match comes first, so a flags value equal to a declared combined member is
            // written as that single name.
            foreach (var item in contract.Items)
            {
                if (item.Value != lValue)
                    continue;

                name = item.Name;
                break;
            }

            // Each item whose bits all lie within the value and overlap the remaining bits is
            // appended and its bits are cleared, so later items covering only cleared bits are
            // skipped. With Read=1 and Write=2, the value 3 gives "read write". Leftover undefined
            // bits, or 0 without a zero member, end in FormatException.
            if (name == null && contract.IsFlag)
            {
                var names = new StringBuilder();
                var valueBits = lValue;
                foreach (var item in contract.Items)
                {
                    if ((item.Value & lValue) == 0 || (item.Value & ~valueBits) != 0)
                        continue;

                    if (names.Length != 0)
                        names.Append(separator);

                    names.Append(item.Name);
                    lValue &= ~item.Value;
                }
                if (lValue == 0 && names.Length > 0)
                    name = names.ToString();
            }

            // After the flags pass, lValue holds only the bits that no member covered, so the
            // message shows those leftovers; for a non-flags enum it is the whole unmatched value.
            if (name == null)
                throw new FormatException($"Enumerable value \"{lValue}\" of type \"{contract.ValueType}\" is invalid.");

            writer.WriteValue(name);
        }

        private JsonEnumContract GetEnumContract(Type valueType)
            => contractsMap.GetOrAdd(valueType, x => ResolveEnumContract(nameResolver, x));

        private static JsonEnumContract ResolveEnumContract(Func<string, string> nameResolver, Type valueType)
        {
            // An enum's public static fields are its declared members; the instance field holding
            // the value is excluded by these binding flags.
            var fields = valueType.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            var fieldCount = fields.Length;
            var items = new JsonEnumItem[fieldCount];
            for (var i = 0; i < fieldCount; i++)
            {
                var field = fields[i];
                var name = nameResolver(field.Name);
                // GetRawConstantValue returns the constant in the underlying type, which is
                // widened to long for uniform comparison.
                var value = Convert.ToInt64(field.GetRawConstantValue());
                items[i] = new JsonEnumItem { Name = name, Value = value };
            }

            return new JsonEnumContract
            {
                ValueType = valueType,
                UnderlyingType = Enum.GetUnderlyingType(valueType),
                Items = items,
                IsFlag = valueType.IsDefined(typeof(FlagsAttribute), false)
            };
        }

        private static long? FindEnumValue(JsonEnumContract contract, string name)
        {
            // Trimming lets " read" match; the comparison is otherwise ordinal and case-sensitive
            // against resolved names, so "Read" does not match "read".
            name = name.Trim();
            foreach (var item in contract.Items)
            {
                if (name == item.Name)
                    return item.Value;
            }

            return null;
        }

        private static long GetEnumValue(JsonEnumContract contract, string name)
        {
            var value = FindEnumValue(contract, name);
            if (value.HasValue)
                return value.Value;
            throw new FormatException($"Enumerable name \"{name}\" of type \"{contract.ValueType}\" is invalid.");
        }

        /// <summary>
        /// Everything the converter needs about one enum type, built once and afterwards only read.
        /// </summary>
        private sealed class JsonEnumContract
        {
            public Type ValueType { get; set; }
            public Type UnderlyingType { get; set; }
            public IEnumerable<JsonEnumItem> Items { get; set; }
            public bool IsFlag { get; set; }
        }

        /// <summary>
        /// One member: its resolved JSON name and its numeric value widened to long.
        /// </summary>
        private sealed class JsonEnumItem
        {
            public string Name { get; set; }
            public long Value { get; set; }
        }
    }
}
