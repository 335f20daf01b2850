/*
 * Keeps Json.NET's default member discovery but rewrites every serialized property name through a
 * naming function, dashed by default.
 */
using System;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Kontur.Api.Formatters.Json
{
    public class JsonContractResolver : DefaultContractResolver
    {
        private readonly Func<string, string> propertyNameResolver;

        public JsonContractResolver()
            : this(NamingStyles.Dashed)
        {

        }

        /// <summary>
        /// A null resolver throws at construction rather than on the first property.
        /// </summary>
        public JsonContractResolver(Func<string, string> propertyNameResolver)
        {
            if (propertyNameResolver == null)
                throw new ArgumentNullException(nameof(propertyNameResolver));

            this.propertyNameResolver = propertyNameResolver;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            // Applied after the base has settled the name, including any [JsonProperty] name, so
            // that name is transformed too; with dashed naming, CreatedAt becomes "created-at".
            property.PropertyName = propertyNameResolver(property.PropertyName);
            return property;
        }
    }
}
