/*
 * Reflection helpers for attributes, derived types and public static fields.
 * GetSubclassesForAssembly gathers the target assembly plus those of its direct references already
 * loaded in the current AppDomain, and hands them to SubclassesFromAssemblies. That method
 * collects concrete subclasses from each assembly and logs, rather than rethrows, per-assembly
 * load failures through the shared log field. The result can therefore be partial when an assembly
 * fails to load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

using LandaNex.Common.Tools;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools.Exceptions;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Extensions
{
    [ComVisible(false)]
    public static class TypeExtensions
    {
        public static bool HasAttribute<TAttribute>(this Type type, bool inherit = false) where TAttribute : Attribute
        {
            // inherit defaults to false here but to true in FindSingleAttribute, so the two can
            // disagree about an attribute declared on a base class.
            return type.GetCustomAttributes(typeof(TAttribute), inherit).Length > 0;
        }

        public static TAttribute FindSingleAttribute<TAttribute>(this Type type, bool inherit = true) where TAttribute : Attribute
        {
            var attributes = type.GetCustomAttributes(typeof(TAttribute), inherit);
            // No attribute gives null, exactly one is returned, and more than one throws
            // ArgumentException naming both the type and the attribute.
            if(attributes.Length > 1)
                throw new ArgumentException("Для типа \"" + type.Name + "\" найдено более одного атрибута \"" + typeof(TAttribute).Name + "\"");
            return attributes.Length == 1
                       ? (TAttribute)attributes[0]
                       : null;
        }

        public static Type[] GetSubclassesForAssembly(this Type type, Assembly targetAssembly)
        {
            var allAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            var assemblies = targetAssembly
                .GetReferencedAssemblies()
                .Select(assemblyName => allAssemblies.SingleOrDefault(ass => ass.GetName().FullName == assemblyName.FullName)).NotNulls();
            var checkedAssemblies = new List<Assembly> {targetAssembly};
            checkedAssemblies.AddRange(assemblies);
            return SubclassesFromAssemblies(type, checkedAssemblies);
        }

        private static Type[] SubclassesFromAssemblies(Type type, IEnumerable<Assembly> assemblies)
        {
            var result = new HashSet<Type>();
            foreach(var assembly in assemblies)
            {
                try
                {
                    // IsSubclassOf excludes the type itself and interface implementations, and
                    // abstract classes are filtered out. The HashSet drops duplicates across
                    // assemblies.
                    var types = assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && t.IsSubclassOf(type));
                    foreach(var t in types)
                        result.Add(t);
                }
                catch(ReflectionTypeLoadException e)
                {
                    // When GetTypes throws, none of that assembly's types are added, even those
                    // that did load. The loader exceptions are formatted into the log entry, and
                    // the scan continues with the next assembly.
                    var loadExceptionsDescription = new ReflectionTypeLoadExceptionTool().ConvertLoaderExceptionsToString(e);
                    var builder = new StringBuilder();
                    builder.AppendLine("Error getting assembly information '" + GetAssemblyDescriptionSafety(assembly) + "'. The following issues occurred during types loading:");
                    builder.AppendLine(loadExceptionsDescription);
                    var message = builder.ToString();
                    log.Error(message, e);
                }
                catch(Exception e)
                {
                    // Any other failure is logged the same way, without the loader details.
                    log.Error("Error getting assembly information '" + GetAssemblyDescriptionSafety(assembly) + "'", e);
                }
            }

            return result.ToArray();
        }

        public static Type[] FindInheritedTypes(this Type type, [NotNull] Type[] sourceTypes)
        {
            // Unlike IsSubclassOf above, IsAssignableFrom also accepts the type itself and types
            // that implement it as an interface.
            return sourceTypes.Where(type.IsAssignableFrom).ToArray();
        }

        public static IEnumerable<FieldType> GetPublicConstantsFor<FieldType>(this Type type)
        {
            // Takes the public static fields declared on this type whose declared type is exactly
            // FieldType, so static readonly fields count as well as constants. GetValue(null)
            // reads them without an instance.
            return type.GetFields(BindingFlags.Public | BindingFlags.Static)
                       .Where(fieldInfo => fieldInfo.FieldType == typeof(FieldType))
                       .Select(fieldIndo => fieldIndo.GetValue(null))
                       .Cast<FieldType>();
        }

        private static string GetAssemblyDescriptionSafety(Assembly assembly)
        {
            try
            {
                // Assembly.Location can throw, for example for dynamic assemblies. A failure is
                // logged and gives an empty description, so the caller can still log the error it
                // is reporting.
                return assembly.FullName + " [Location: " + (assembly.Location ?? "<unknown>]") + ")";
            }
            catch(Exception e)
            {
                log.Error("Could not get assembly description", e);
                return string.Empty;
            }
        }

        // ReSharper disable once InconsistentNaming
        private static readonly ILog log = LogManager.GetLogger(LoggersConstants.MainLoggerName);
    }
}
