/*
 * Compiles a plugin reference into IL that pushes either a static plugin or an instance plugin
 * field. Static plugins are looked up by name in a lazily built map. The map covers every loaded
 * type carrying PropertiesCollectorPluginAttribute, plus HashSet<string>. Instance plugins come
 * from a field that the compilation context supplies for the name, and that field is read from
 * argument 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Kontur.Forms.Core.TypeLoading;
using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.Flash.Utils.Emit.Objects;
using Kontur.Forms.PropertiesCollector.Annotations;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
    internal class PluginOperationCompiler : OperationCompilerBase<PluginOperation>
    {
        public PluginOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
            : base(OperationType.Plugin, operationCompilerFactory)
        { }

        protected override OperationResult Compile(PluginOperation operation, ICompilationContext context)
        {
            var pluginName = operation.PluginName;
            if(operation.IsStatic)
            {
                if(!GetPropertiesCollectorPlugins().TryGetValue(pluginName, out var plugin))
                    throw new InvalidOperationException($"Не найден плагин {pluginName}");
                context.Il.LoadNull(plugin);
                // The result type comes from the plugin's own Type, so the parent node sees that
                // type.
                return plugin.ToOperationResult();
            }
            var field = context.GetPluginField(pluginName);
            // Argument 0 is the object that holds the plugin field, so the field is read through
            // it.
            context.Il.Ldarg(0);
            context.Il.Ldfld(field);
            return field.FieldType.ToOperationResult();
        }

        private Dictionary<string, Type> GetPropertiesCollectorPlugins()
        {
            // The map is built on the first call to this compiler instance and cached, so
            // assemblies loaded after that call are not scanned.
            if(propertiesCollectorPlugins == null)
            {
                // ToDictionary throws if two loaded types declare the same plugin name. The
                // HashSet<string> entry is added under its full type name, so Add throws if an
                // attribute already uses that name.
                var dictionary = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(x => x.GetLoadableTypes())
                    .Where(x => x.GetCustomAttribute<PropertiesCollectorPluginAttribute>() != null)
                    .ToDictionary(x => x.GetCustomAttribute<PropertiesCollectorPluginAttribute>().Name, x => x);
                // Add mandatory PC plugins
                dictionary.Add(typeof(HashSet<string>).FullName ?? "", typeof(HashSet<string>));
                propertiesCollectorPlugins = dictionary;
            }
            return propertiesCollectorPlugins;
        }
 
        /// <summary>
        /// Stays null until GetPropertiesCollectorPlugins first runs.
        /// </summary>
        private Dictionary<string, Type> propertiesCollectorPlugins;
    }
}
