/*
 * Builds one context type per property set with Reflection.Emit and GrEmit's GroboIL. The type
 * derives from ContextBase; its fields hold collected variable values, and its generated methods
 * count, aggregate, filter, clear and raise properties. Emit runs the steps in a fixed order:
 * plugin and regex fields with a static constructor, compiled aggregation functions, data fields
 * with per-prefix MultipleInfo records, Execute, cached filter functions, cooldown methods and
 * their force flags, then per-prefix count, index and clear methods, and last the instance
 * constructor. The maps built early (variable name to field, path prefix to MultipleInfo, filter
 * name to method) are read by every later step, so a step cannot move ahead of the one that fills
 * its input. After CreateType the methods are looked up by name on the finished type and returned
 * per path prefix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text.RegularExpressions;
using GrEmit;
using GrEmit.Utils;
using Kontur.Forms.Core.TypeLoading;
using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.PropertiesCollector.Annotations;
using Kontur.Forms.PropertiesCollector.Common;
using Kontur.Forms.PropertiesCollector.Common.Interoperability;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Aggr;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Dto;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar.Path;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers;
using MoreLinq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters
{
    /// <summary>
    /// Besides its injected helpers, this class keeps only the lazily built plugin-type cache, so
    /// one instance can emit many context types. Each Emit call defines one new type in the module
    /// it is given.
    /// </summary>
    internal class ContextTypeEmitter : IContextTypeEmitter
    {
        /// <summary>
        /// Used only to build the VariableAggregator in Emit.
        /// </summary>
        private readonly IAggrFuncFactory aggrFuncFactory;
        /// <summary>
        /// Decides whether a variable path denotes an index. For an index, the field type becomes
        /// decimal? and the reset value -1. The tokenizer is also passed to the VariableAggregator.
        /// </summary>
        private readonly IPathTokenizer tokenizer;
        /// <summary>
        /// Compiles parsed operations into IL on the GroboIL held by a CompilationContext and
        /// returns the result type. It is used for aggregation bodies, filters, property values,
        /// choose conditions and name templates.
        /// </summary>
        private readonly IOperationCompilerFactory operationCompilerFactory;
        /// <summary>
        /// Maps plugin names to plugin types. It stays null until GetPropertiesCollectorPlugins
        /// first runs, and every later Emit on this instance reuses it.
        /// </summary>
        private Dictionary<string, Type> propertiesCollectorPlugins;

        public ContextTypeEmitter(IOperationCompilerFactory operationCompilerFactory,
                                  IAggrFuncFactory aggrFuncFactory,
                                  IPathTokenizer tokenizer)
        {
            this.aggrFuncFactory = aggrFuncFactory;
            this.operationCompilerFactory = operationCompilerFactory;
            this.tokenizer = tokenizer;
        }

        /// <summary>
        /// Returns the created type with one ContextMethodInfo per key of the MultipleInfo map.
        /// Every prefix gets count-and-aggregate, clear and count-start methods. Force and
        /// EndCooldown methods are filled in only for prefixes that have cooldown properties.
        /// </summary>
        public ContextTypeInfo Emit(ModuleBuilder module, IPropertySet propertySet, Type visitedTreeNodeType, string namespacePrefix)
        {
            // The type derives from ContextBase. The generated code uses ContextBase's
            // IsPropertiesCalculated field, its RaiseProperty method and its GlobalContainer
            // constructor.
            var contextTypeBuilder = module.DefineType(namespacePrefix + ".Context",
                                                       TypeAttributes.Public,
                                                       typeof(ContextBase));

            // Plugin and regex fields come first, because any CompilationContext created below can
            // reference them from compiled operations.
            var pluginFields = DefinePluginFields(contextTypeBuilder, propertySet.PluginNames);
            var regexFields = DefineRegexFields(contextTypeBuilder, propertySet.RegexPatterns);
            // The static constructor needs only the regex fields, so it can be emitted before any
            // method that reads them.
            BuildStaticCtor(contextTypeBuilder, regexFields);

            // Aggregation methods must exist before the fields, because GetFieldsContainer types
            // each aggregation field by the return type of its method.
            var aggrFuncNameToMethodInfos = BuildAggrFunctions(propertySet.AggrFunctionInfos, contextTypeBuilder, namespacePrefix, pluginFields, regexFields);
            // Returns three shared maps: raw variable name to field, mix variable name to field
            // and path, and path prefix to MultipleInfo. Every later step reads these maps, and
            // the loops below add methods for each MultipleInfo entry.
            var (rawVarNameToFieldInfo, mixVarNameToFieldInfo, pathPrefixToMultipleInfo) = BuildFieldsFromRawVariables(propertySet, aggrFuncNameToMethodInfos, contextTypeBuilder);
            // Execute is emitted before the filter functions exist, so its compilation context
            // receives null for the filter-function map.
            BuildExecute(propertySet, rawVarNameToFieldInfo, mixVarNameToFieldInfo, pathPrefixToMultipleInfo, contextTypeBuilder, module, namespacePrefix, pluginFields, regexFields);

            // Filters can come from raw and mix variables alike, so both lists feed the filter
            // builder.
            var allVariableInfos = propertySet.RawVariableInfos.Concat(propertySet.MixVariableInfos).ToList();
            // Filter functions are built only after every field exists, because a filter's
            // compiled operation reads raw-variable fields.
            var filterFunctionsContainer = BuildFilterFunctions(allVariableInfos, propertySet, rawVarNameToFieldInfo, contextTypeBuilder, pathPrefixToMultipleInfo, namespacePrefix);
            var filterFunctionNameToMethodInfo = filterFunctionsContainer.FilterFunctionNameToMethodInfo;
            // The aggregator carries the filter-function map. The cooldown and count-and-aggregate
            // builders take the map from it.
            var variableAggregator = new VariableAggregator(filterFunctionNameToMethodInfo, aggrFuncFactory, tokenizer);
            // Cooldown methods need the filter map (through the aggregator) and the raw and mix
            // fields. They come back grouped by prefix for the step that builds Force and
            // EndCooldown.
            var cooldownFunctionsContainer = BuildCooldownFunctions(propertySet, rawVarNameToFieldInfo, variableAggregator, mixVarNameToFieldInfo, pathPrefixToMultipleInfo, contextTypeBuilder, namespacePrefix, pluginFields, regexFields);
            // Creates one private bool per path prefix. Force sets it and Clear resets it, so it
            // must be built before both.
            var forceFlags = BuildForceFlags(pathPrefixToMultipleInfo.Keys.ToList(), contextTypeBuilder);
            var megaCooldownFunctionsContainer = BuildMegaCooldownFunctions(cooldownFunctionsContainer, filterFunctionNameToMethodInfo, forceFlags, contextTypeBuilder, propertySet);

            // Ordering by prefix makes the per-prefix methods be defined in prefix order rather
            // than in dictionary insertion order.
            foreach (var multipleInfo in pathPrefixToMultipleInfo.Values.OrderBy(x => x.PathPrefix))
            {
                BuildCountAndAggregateFunction(filterFunctionNameToMethodInfo,
                                               pathPrefixToMultipleInfo,
                                               variableAggregator,
                                               propertySet,
                                               multipleInfo,
                                               rawVarNameToFieldInfo,
                                               mixVarNameToFieldInfo,
                                               pluginFields,
                                               regexFields,
                                               namespacePrefix,
                                               module,
                                               contextTypeBuilder);
                BuildCountStartInc(multipleInfo, contextTypeBuilder);
                // Clear receives the filter cache fields grouped under this same prefix and this
                // prefix's force flag. Resetting a prefix therefore also forgets its filter
                // results and lets its Force method run again.
                BuildClear(multipleInfo, filterFunctionsContainer.PathPrefixToFilterCache, forceFlags[multipleInfo.PathPrefix], contextTypeBuilder);
            }

            // This field is defined after all methods, because only the constructor, which is
            // built last, assigns it.
            var visitedTreeNodeFieldInfo = contextTypeBuilder.DefineField("visitedTreeNode", visitedTreeNodeType, FieldAttributes.Public);
            // Every 'count' aggregation field across all prefixes starts at 0 in the constructor.
            var countFieldInfos = pathPrefixToMultipleInfo.Values
                .Select(multipleInfo => multipleInfo.FieldsContainers.Select(y => y.AggrInfos.Where(a => a.AggrFunc == "count")))
                .SelectMany(x => x.SelectMany(y => y))
                .Select(x => x.Field)
                .ToList();
            // Every 'list' aggregation field gets a fresh object of its own field type, created in
            // the constructor through its parameterless constructor.
            var privateSetFieldInfos = pathPrefixToMultipleInfo.Values
                .Select(multipleInfo => multipleInfo.FieldsContainers.Select(y => y.AggrInfos.Where(a => a.AggrFunc == "list")))
                .SelectMany(x => x.SelectMany(y => y))
                .Select(x => x.Field)
                .ToList();
            // Index fields of every prefix, with nulls dropped, are set to -1 in the constructor.
            var indexFieldInfos = pathPrefixToMultipleInfo.Values
                .SelectMany(multipleInfo => multipleInfo.IndexFieldInfos)
                .Where(x => x != null)
                .ToList();
            // Plugin fields are passed in dictionary order; the constructor fills each one from
            // the plugin provider.
            BuildContextCtor(visitedTreeNodeFieldInfo, visitedTreeNodeType, countFieldInfos, privateSetFieldInfos, contextTypeBuilder, indexFieldInfos, pluginFields.Values.ToList());

            // CreateType finalizes the type. From here on, methods are found by the names they
            // were defined with.
            var contextType = contextTypeBuilder.CreateType() ?? throw new Exception();
            return new ContextTypeInfo(contextType, pathPrefixToMultipleInfo.Select(m =>
            {
                var pathPrefix = m.Key;
                var kv = m.Value;
                // When the container has no name for a prefix, the GetMethod lookup is skipped and
                // null is stored in ContextMethodInfo.
                var executeCooldownFuncName = megaCooldownFunctionsContainer.GetForceMethodName(pathPrefix);
                var endCooldownFuncName = megaCooldownFunctionsContainer.GetEndCooldownMethodName(pathPrefix);
                return new ContextMethodInfo(
                    pathPrefix,
                    contextType.GetMethod(kv.CountAndAggregateMethodName),
                    contextType.GetMethod(kv.ClearMethodName),
                    executeCooldownFuncName == null ? null : contextType.GetMethod(executeCooldownFuncName),
                    endCooldownFuncName == null ? null : contextType.GetMethod(endCooldownFuncName),
                    contextType.GetMethod(m.Value.CountStartIncMethodName));
            }).ToList());
        }

        /// <summary>
        /// Emits a public void method that adds 1 to every index field of this prefix. The
        /// constructor and Clear set index fields to -1, so the first call after a reset makes an
        /// index 0, the next call 1, and so on.
        /// </summary>
        private void BuildCountStartInc(MultipleInfo multipleInfo, TypeBuilder contextTypeBuilder)
        {
            var methodBuilder = contextTypeBuilder.DefineMethod(
                multipleInfo.CountStartIncMethodName,
                MethodAttributes.Public,
                typeof(void),
                new Type[0]);
            using (var il = new GroboIL(methodBuilder))
            {
                foreach (var fieldInfo in multipleInfo.IndexFieldInfos)
                {
                    il.Ldarg(0);
                    il.LoadDecimal(1);
                    il.Ldarg(0);
                    il.Ldfld(fieldInfo);
                    // The stack now holds this, the decimal 1 and the field's value unwrapped from
                    // decimal?. Decimal addition gives the new value, which is wrapped back into
                    // decimal? before it is stored.
                    il.LoadValueOrDefault(typeof(decimal?));
                    il.SafeCall(HackHelpers.GetMethodDefinition<decimal>(x => x + x));
                    il.ConvertType(typeof(decimal), typeof(decimal?));
                    il.Stfld(fieldInfo);
                }
                il.Ret();
            }
        }

        // Этот метод генерирует непосредственно подсчет и агрегацию в одном из контекстов
        private void BuildCountAndAggregateFunction(Dictionary<string, MethodInfo> filterFunctionNameToMethodInfo,
                                                    Dictionary<string, MultipleInfo> multipleInfos,
                                                    IVariableAggregator variableAggregator,
                                                    IPropertySet propertySet,
                                                    MultipleInfo multipleInfo,
                                                    Dictionary<string, FieldInfo> rawVarNameToFieldInfo,
                                                    Dictionary<string, (FieldInfo FieldInfo, string Path)> mixVarNameToFieldInfo,
                                                    Dictionary<string, FieldInfo> pluginToFieldInfo,
                                                    Dictionary<string, FieldInfo> patternToRegexField,
                                                    string namespacePrefix,
                                                    ModuleBuilder module,
                                                    TypeBuilder contextTypeBuilder)
        {
            // Defines the per-prefix method named by MultipleInfo. The CompilationContext below
            // takes this prefix as its current path prefix, so compiled aggregations are set up
            // relative to it.
            var methodBuilder = contextTypeBuilder.DefineMethod(
                                    multipleInfo.CountAndAggregateMethodName,
                                    MethodAttributes.Public,
                                    typeof(void),
                                    Type.EmptyTypes);
            using (var il = new GroboIL(methodBuilder))
            {
                var compilationContext = CompilationContext.Create(il,
                                                                   module,
                                                                   rawVarNameToFieldInfo,
                                                                   mixVarNameToFieldInfo,
                                                                   propertySet,
                                                                   multipleInfos,
                                                                   namespacePrefix,
                                                                   multipleInfo.PathPrefix,
                                                                   variableAggregator.FilterFunctionNameToMethodInfo,
                                                                   pluginToFieldInfo,
                                                                   patternToRegexField,
                                                                   null);
                // Containers without a parent count field are skipped entirely, including their
                // aggregation.
                foreach (var fieldsContainer in multipleInfo.FieldsContainers)
                {
                    var countParentFieldInfo = fieldsContainer.CountParentFieldInfo;
                    if(countParentFieldInfo == null) continue;
                    // Each filter name was produced by BuildFilterFunctions, so this lookup finds
                    // its cached filter method.
                    var filterMethods = fieldsContainer
                        .FilterFunctionNames
                        .Select(x => filterFunctionNameToMethodInfo[x])
                        .ToList();
                    // The count field is incremented only when all filter methods return true. For
                    // example, three calls where one element fails a filter take a field starting
                    // at 0 to 2.
                    il.EmitIfThen(_il => { _il.EmitMethodAnds(filterMethods); },
                        _il =>
                        {
                            _il.Ldarg(0);
                            _il.Ldarg(0);
                            _il.Ldfld(countParentFieldInfo);
                            _il.LoadValueOrDefault(typeof(decimal?));
                            _il.LoadDecimal(1);
                            _il.SafeCall(HackHelpers.GetMethodDefinition<decimal>(x => x + x));
                            _il.ConvertType(typeof(decimal), typeof(decimal?));
                            _il.Stfld(countParentFieldInfo);
                        });
                    // Aggregation is emitted after the filter check and outside it, so that check
                    // guards only the count increment.
                    variableAggregator.Aggregate(fieldsContainer, operationCompilerFactory, compilationContext);
                }
                il.Ret();
            }
        }


        /// <summary>
        /// Each field is named 'propertiesForced_' plus the prefix, one field per prefix key.
        /// </summary>
        private Dictionary<string, FieldInfo> BuildForceFlags(List<string> pathPrefixes, TypeBuilder contextTypeBuilder)
        {
            var result = new Dictionary<string, FieldInfo>();
            foreach (var pathPrefix in pathPrefixes)
            {
                // The flag is private and touched only by generated code: the Force method sets it
                // and Clear resets it.
                var fieldBuilder = contextTypeBuilder.DefineField("propertiesForced_" + pathPrefix, typeof(bool), FieldAttributes.Private);
                result.Add(pathPrefix, fieldBuilder);
            }
            return result;
        }

        /// <summary>
        /// Emits the type initializer. For each distinct pattern it builds a Regex with
        /// RegexOptions.Compiled and stores it in the static field named by that pattern. Each
        /// pattern is therefore constructed once per type and shared by all instances.
        /// </summary>
        private void BuildStaticCtor(TypeBuilder contextTypeBuilder, Dictionary<string, FieldInfo> regexFields)
        {
            var constructor = contextTypeBuilder.DefineConstructor(
                MethodAttributes.Static,
                CallingConventions.ExplicitThis,
                new Type[0]);
            using (var il = new GroboIL(constructor))
            {
                foreach (var regexNameToField in regexFields)
                {
                    il.Ldstr(regexNameToField.Key);
                    il.Ldc_I4((int)RegexOptions.Compiled);
                    il.SafeNewobj(typeof(Regex).GetConstructor(new[] { typeof(string), typeof(RegexOptions) }));
                    il.Stfld(regexNameToField.Value);
                }
                il.Ret();
            }
        }

        /// <summary>
        /// Defines one public field per distinct plugin name, typed by the plugin class. The
        /// instance constructor later fills it from IPluginInstanceProvider.
        /// </summary>
        private Dictionary<string, FieldInfo> DefinePluginFields(TypeBuilder contextTypeBuilder, string[] pluginNames)
        {
            var result = new Dictionary<string, FieldInfo>();
            foreach (var pluginName in pluginNames)
            {
                // The lookup runs before the duplicate check, so every name, repeated ones
                // included, must be known; otherwise emission stops with
                // InvalidOperationException.
                if (!GetPropertiesCollectorPlugins().TryGetValue(pluginName, out var pluginType))
                {
                    throw new InvalidOperationException("Не найден плагин " + pluginName);
                }
                // A repeated name keeps the first field instead of defining a second one.
                if (result.ContainsKey(pluginName))
                    continue;
                // The field is named exactly like the plugin, and compiled operations reach it
                // through the plugin-to-field map returned here.
                var fieldBuilder = contextTypeBuilder.DefineField(pluginName, pluginType, FieldAttributes.Public);
                result.Add(pluginName, fieldBuilder);
            }
            return result;
        }
        
        /// <summary>
        /// Builds the name-to-type map once per emitter instance. It holds every loadable type,
        /// from the assemblies loaded at that moment, that carries
        /// PropertiesCollectorPluginAttribute, keyed by the attribute's Name. Assemblies loaded
        /// after the first call are not seen by this instance.
        /// </summary>
        private Dictionary<string, Type> GetPropertiesCollectorPlugins()
        {
            if (propertiesCollectorPlugins == null)
            {
                // ToDictionary throws if two plugin types declare the same Name.
                var plugins = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(x => x.GetLoadableTypes())
                    .Where(x => x.GetCustomAttribute<PropertiesCollectorPluginAttribute>() != null)
                    .ToDictionary(x => x.GetCustomAttribute<PropertiesCollectorPluginAttribute>().Name, x => x);
                // HashSet<string> is also usable as a plugin, under its full type name and under a
                // second, fixed type-name string. Add throws if a scanned plugin already uses
                // either key.
                plugins.Add(typeof(HashSet<string>).FullName ?? "", typeof(HashSet<string>));
                plugins.Add(
                    "System.Collections.Generic.HashSet`1[[System.String, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089]], System.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089",
                    typeof(HashSet<string>));
                propertiesCollectorPlugins = plugins;
            }
            return propertiesCollectorPlugins;
        }

        /// <summary>
        /// Creates one static Regex field per distinct pattern, named by the pattern text.
        /// Duplicates are skipped, so the static constructor builds each pattern only once.
        /// </summary>
        private Dictionary<string, FieldInfo> DefineRegexFields(TypeBuilder contextTypeBuilder, string[] regexPatterns)
        {
            var result = new Dictionary<string, FieldInfo>();
            foreach (var pattern in regexPatterns)
            {
                if (result.ContainsKey(pattern))
                    continue;
                var fieldBuilder = contextTypeBuilder.DefineField(
                    pattern,
                    typeof(Regex),
                    FieldAttributes.FamANDAssem | FieldAttributes.Family | FieldAttributes.Static);
                result.Add(pattern, fieldBuilder);
            }
            return result;
        }

        /// <summary>
        /// Emits each user aggregation function as a static method. The return type is the type of
        /// the first parameter, and the method takes all declared parameters in order. The returned
        /// map also gets six built-in AggrFunctions methods under '&lt;name&gt;AggrFunc' keys.
        /// </summary>
        private Dictionary<string, MethodInfo> BuildAggrFunctions(IFunctionInfo[] aggrFunctionInfos,
                                                                  TypeBuilder contextTypeBuilder,
                                                                  string namespacePrefix,
                                                                  Dictionary<string, FieldInfo> pluginNameToField,
                                                                  Dictionary<string, FieldInfo> patternToRegexField)
        {
            var result = new Dictionary<string, MethodInfo>();
            foreach (var aggrFuncInfo in aggrFunctionInfos)
            {
                // First throws for a function with no parameters, so each aggregation function
                // needs at least one parameter.
                var type = aggrFuncInfo.FunctionParameters.First().Type.ToType();
                var parameterTypes = aggrFuncInfo.FunctionParameters
                                                 .Select(x => x.Type.ToType())
                                                 .ToArray();

                var methodBuilder = contextTypeBuilder.DefineMethod(aggrFuncInfo.Name,
                                                                    MethodAttributes.FamANDAssem |
                                                                    MethodAttributes.Family |
                                                                    MethodAttributes.Static,
                                                                    type,
                                                                    parameterTypes);
                using (var il = new GroboIL(methodBuilder))
                {
                    // Maps each parameter name to an emitter that loads the argument at its
                    // position and reports the parameter's result type. The method is static, so
                    // argument 0 is the first declared parameter.
                    var parameterNameTypesIdxs = aggrFuncInfo.FunctionParameters
                                                             .Select((param, idx) => new {param, idx})
                                                             .ToDictionary(x => x.param.Name,
                                                                           x =>
                                                                               new Func<GroboIL, OperationResult>(
                                                                                   _il =>
                                                                                   {
                                                                                       _il.Ldarg(x.idx);
                                                                                       return x.param.Type
                                                                                               .ToOperationResultType();
                                                                                   }));
                    // The body is compiled with no module, empty variable maps, an empty property
                    // set and an empty prefix, so it can reach only its parameters, plugins and
                    // regexes.
                    var compilationContext = CompilationContext.Create(il,
                                                                       null,
                                                                       new Dictionary<string, FieldInfo>(),
                                                                       new Dictionary<string, (FieldInfo, string)>(),
                                                                       PropertySet.CreateEmpty(),
                                                                       new Dictionary<string, MultipleInfo>(),
                                                                       namespacePrefix,
                                                                       "",
                                                                       null,
                                                                       pluginNameToField,
                                                                       patternToRegexField,
                                                                       parameterNameTypesIdxs);
                    // Compile leaves the body's value on the stack for the Ret below.
                    operationCompilerFactory.Compile(
                        aggrFuncInfo.Body,
                        compilationContext);
                    il.Ret();
                }
                // Add throws if two user functions share a name.
                result.Add(aggrFuncInfo.Name, methodBuilder);
            }

            // Built-ins use the 'AggrFunc' suffix. GetFieldsContainer tries '<name>AggrFunc'
            // first, so 'sum' resolves to this built-in even if a user function is also called
            // 'sum', while user functions are found by their plain name. A user function named
            // 'sumAggrFunc' makes this Add throw.
            result.Add("sumAggrFunc", typeof(AggrFunctions).GetMethod(nameof(AggrFunctions.Sum)));
            result.Add("countAggrFunc", typeof(AggrFunctions).GetMethod(nameof(AggrFunctions.Count)));
            result.Add("listAggrFunc", typeof(AggrFunctions).GetMethod(nameof(AggrFunctions.List)));
            result.Add("mulAggrFunc", typeof(AggrFunctions).GetMethod(nameof(AggrFunctions.Mul)));
            result.Add("existsAggrFunc", typeof(AggrFunctions).GetMethod(nameof(AggrFunctions.Exists)));
            result.Add("hashSetAggrFunc", typeof(AggrFunctions).GetMethod(nameof(AggrFunctions.HashSet)));
            return result;
        }

        /// <summary>
        /// Emits one public void method per used property in Cooldown mode; each method raises that
        /// property. The method names are grouped by the property's path prefix. It also records
        /// which variables each method reads directly; BuildMegaCooldownFunctions uses this to pick
        /// filters and to decide where to call the method.
        /// </summary>
        private CooldownFunctionsContainer BuildCooldownFunctions(IPropertySet propertySet,
                                                                  Dictionary<string, FieldInfo> rawVarNameToFieldInfo,
                                                                  IVariableAggregator variableAggregator,
                                                                  Dictionary<string, (FieldInfo FieldInfo, string Path)> mixVarNameToFieldInfo,
                                                                  Dictionary<string, MultipleInfo> pathPrefixToMultipleInfo,
                                                                  TypeBuilder contextTypeBuilder,
                                                                  string namespacePrefix,
                                                                  Dictionary<string, FieldInfo> pluginNameToField,
                                                                  Dictionary<string, FieldInfo> patternToRegexField)
        {
            var pathPrefixToCooldownFunctionNames = new Dictionary<string, List<string>>();
            var functionNameToFunctionInfo = new Dictionary<string, CompiledFunctionInfo>();
            var calculatedVariableNames = new HashSet<string>(propertySet.CalculatedVariableInfos.Select(v => v.Name));

            // Only Cooldown-mode properties among those the scope actually uses get a cooldown
            // method.
            var cooldownPropertyInfos = propertySet.PropertiesScope.GetUsedProperties().Where(x => x.Mode == PropertyCollectingMode.Cooldown).ToList();
            
            foreach (var cooldownPropertyInfo in cooldownPropertyInfos)
            {
                // Names are numbered by how many existing names start with the same text. Two
                // cooldown properties named 'X' yield 'CooldownFunction_X_0' and
                // 'CooldownFunction_X_1'.
                var functionNamePrefix = "CooldownFunction_" + cooldownPropertyInfo.Name;
                var count = functionNameToFunctionInfo.Keys.Count(x => x.StartsWith(functionNamePrefix));
                var functionName = $"{functionNamePrefix}_{count}";
                var methodBuilder = contextTypeBuilder.DefineMethod(
                    functionName,
                    MethodAttributes.Public,
                    typeof(void),
                    new Type[0]);
                using (var il = new GroboIL(methodBuilder))
                {
                    // The property's Match is passed as the current path, so its operation is
                    // compiled relative to the matched node.
                    var compilationContext = CompilationContext.Create(il,
                                                                       null,
                                                                       rawVarNameToFieldInfo,
                                                                       mixVarNameToFieldInfo,
                                                                       propertySet,
                                                                       pathPrefixToMultipleInfo,
                                                                       namespacePrefix,
                                                                       cooldownPropertyInfo.Match,
                                                                       variableAggregator.FilterFunctionNameToMethodInfo,
                                                                       pluginNameToField,
                                                                       patternToRegexField,
                                                                       null);
                    // Only the calculated variables this property reads directly are initialized
                    // through the compilation context before the property is compiled.
                    var usedCalculatedVariables = cooldownPropertyInfo.RootOperation.GetDirectlyUsedVariables(propertySet).Where(calculatedVariableNames.Contains);
                    compilationContext.InitializeCalculatedVariables(usedCalculatedVariables, operationCompilerFactory, propertySet);
                    RaiseProperty(il, cooldownPropertyInfo, compilationContext);
                    var prefix = GetPrefix(cooldownPropertyInfo.Match);
                    if (!pathPrefixToCooldownFunctionNames.ContainsKey(prefix))
                        pathPrefixToCooldownFunctionNames.Add(prefix, new List<string>());
                    pathPrefixToCooldownFunctionNames[prefix].Add(functionName);
                    // Recorded per method. EndCooldown uses it to pick the filters that guard the
                    // call and to test whether all used paths are attributes of the prefix.
                    var usedVariables = new HashSet<string>(cooldownPropertyInfo.RootOperation.GetDirectlyUsedVariables(propertySet));
                    functionNameToFunctionInfo.Add(functionName, new CompiledFunctionInfo(methodBuilder, usedVariables));

                    il.Ret();
                }
            }

            return new CooldownFunctionsContainer(pathPrefixToCooldownFunctionNames, functionNameToFunctionInfo);
        }

        // Для каждого префикса генерирует 2 метода - Force и EndCooldown
        // В свойствах с префиксом, которые отмечены как Cooldown будут вызваны соответствующие Cooldown методы
        private MegaCooldownFunctionsContainer BuildMegaCooldownFunctions(CooldownFunctionsContainer cooldownFunctionsContainer,
                                                                          Dictionary<string, MethodInfo> filterFunctionNameToMethodInfo,
                                                                          Dictionary<string, FieldInfo> pathPrefixToForceFlag,
                                                                          TypeBuilder contextTypeBuilder,
                                                                          IPropertySet propertySet)
        {
            // Force runs its calls at most once per reset: it returns at once when the force flag
            // is set, and otherwise calls its cooldown functions and then sets the flag.
            // EndCooldown always calls Force first and then the remaining cooldown functions.
            var result = new MegaCooldownFunctionsContainer();
            var functionNameToFunctionInfo = cooldownFunctionsContainer.FunctionNameToFunctionInfo;
            foreach (var kv in cooldownFunctionsContainer.PathPrefixToCooldownFunctionNames)
            {
                var pathPrefix = kv.Key;
                var cooldownFunctionNames = kv.Value;
                // Indexing throws KeyNotFoundException if a cooldown prefix has no force flag,
                // that is, no MultipleInfo entry.
                var forceFlag = pathPrefixToForceFlag[pathPrefix];
                var forceFunctionName = "ForceCalculateProperties_" + pathPrefix;
                var endCooldownFunctionName = "End_CooldownFunction_" + pathPrefix;

                var executeCooldownFuncBuilder = contextTypeBuilder.DefineMethod(
                    forceFunctionName,
                    MethodAttributes.Public,
                    typeof(void),
                    new Type[0]);
                var endCooldownFuncBuilder = contextTypeBuilder.DefineMethod(
                     endCooldownFunctionName,
                     MethodAttributes.Public,
                     typeof(void),
                     new Type[0]);

                // Both method bodies are emitted side by side: the EndCooldown generator is opened
                // inside the open Force generator, and each cooldown call is written into one of
                // the two.
                using (var il = new GroboIL(executeCooldownFuncBuilder))
                {
                    // The early exit when the flag is set keeps attribute-only cooldown properties
                    // from being raised twice between two Clear calls.
                    il.EmitIfThen(_il =>
                    {
                        _il.Ldarg(0);
                        _il.Ldfld(forceFlag);
                    }, _il => { _il.Ret(); });
                    using (var il1 = new GroboIL(endCooldownFuncBuilder))
                    {
                        // EndCooldown first calls Force, so attribute-only properties are raised
                        // even if Force was never called directly; a later Force call then returns
                        // at once.
                        il1.Ldarg(0);
                        il1.SafeCall(executeCooldownFuncBuilder);
                        foreach (var cooldownFunctionName in cooldownFunctionNames)
                        {
                            // Gathers the filters of every raw variable the cooldown function
                            // reads directly, at every filtered step of that variable's path. All
                            // of them must return true for the function to be called.
                            var filterMethods = propertySet.RawVariableInfos
                                .Where(x => functionNameToFunctionInfo[cooldownFunctionName].UsedVariables.Contains(x.Name))
                                .SelectMany(rawVar => rawVar.PathPrefixToFilterInfo.Select(y => FilterInfo.GetFilterFuncName(y.Key, y.Value.OriginalExpression)).Select(filterFuncName => filterFunctionNameToMethodInfo[filterFuncName]))
                                .ToList();
                            var functionUsedVariables = functionNameToFunctionInfo[cooldownFunctionName].UsedVariables;
                            CompilerHelper.EmitIfThen(IsDependsOnOnlyAttribute(
                                                          propertySet.RawVariableInfos.Where(x => functionUsedVariables.Contains(x.Name)).Select(x => x.Path).ToList(),
                                                          pathPrefix)
                                                          ? il
                                                          : il1,
                                                      _il =>
                                                      {
                                                          _il.EmitMethodAnds(filterMethods);
                                                      },
                                                      _il =>
                                                      {
                                                          _il.Ldarg(0);
                                                          _il.SafeCall(functionNameToFunctionInfo[cooldownFunctionName].Method);
                                                      });
                        }
                        il1.Ret();
                    }
                    // The flag is set only after the calls above and stays set until Clear resets
                    // it.
                    il.Ldarg(0);
                    il.Ldc_I4(1);
                    il.Stfld(forceFlag);
                    il.Ret();
                }
                // The container keeps the two method names per prefix for the lookups Emit does
                // after CreateType.
                result.AddMethods(pathPrefix, forceFunctionName, endCooldownFunctionName);
            }
            return result;
        }

        // Часто ForceCalculateProperties_... вызывается до заполнения контекста. 
        // Даже если в нем содержится операция attributesCount(@, '...').
        // Но в контексте может быть только один атрибут в атрибутах свойства.
        // Тогда можно не ждать заполнения контекста и сразу отдать значение атрибута.
        // Делается это для того, чтобы не приходилось пересчитывать свойства заново.
        private static bool IsDependsOnOnlyAttribute(List<string> usedPaths, string cooldownPrefix)
        {
            return usedPaths.All(path =>
            {
                path = path.Replace("/*", "");
                return path == cooldownPrefix ||
                       path.StartsWith(cooldownPrefix + "/@");
            });
        }

        /// <summary>
        /// Creates the data fields and the path-prefix MultipleInfo map in four passes: raw
        /// variables, mix variables in topological order, prefixes of aggregations, and prefixes of
        /// used properties. Any path containing '*' gets an entry for its star-free prefix. Fields
        /// that the prefix's Clear method must reset are registered with TryAddFieldForClear.
        /// </summary>
        private (Dictionary<string /* rawVarName */, FieldInfo>, Dictionary<string /* mixVarName */, (FieldInfo, string path)>, Dictionary<string /* pathPrefix */, MultipleInfo>)
            BuildFieldsFromRawVariables(IPropertySet propertySet,
                                        Dictionary<string, MethodInfo> aggrFuncNameToMethodInfos,
                                        TypeBuilder contextTypeBuilder)
        {
            var rawVarNameToFieldInfo = new Dictionary<string, FieldInfo>();
            var mixVarNameToFieldInfo = new Dictionary<string, (FieldInfo FieldInfo, string Path)>();
            var pathPrefixToMultipleInfo = new Dictionary<string, MultipleInfo>();

            foreach (var rawVariableInfo in propertySet.RawVariableInfos)
            {
                // A repeated variable name keeps its first field.
                if (rawVarNameToFieldInfo.ContainsKey(rawVariableInfo.Name)) continue;
                // The field is named by the path itself. A later variable with the same path
                // reuses the existing field, so two variable names can share one field.
                var fieldName = rawVariableInfo.Path;
                var isIndex = tokenizer.IsIndex(fieldName);
                var fieldBuilder = rawVarNameToFieldInfo.Values.FirstOrDefault(x => x.Name == fieldName) ??
                                   contextTypeBuilder.DefineField(
                                       fieldName,
                                       isIndex ? typeof(decimal?) : typeof(string),
                                       FieldAttributes.Public);
                var fieldInfo = fieldBuilder;
                rawVarNameToFieldInfo.Add(rawVariableInfo.Name, fieldInfo);
                // Only starred paths join a MultipleInfo; other raw variables stay plain fields
                // that no Clear resets.
                if (rawVariableInfo.Path.Contains("*"))
                {
                    var prefix = GetPrefix(rawVariableInfo.Path);
                    if (!pathPrefixToMultipleInfo.ContainsKey(prefix))
                        pathPrefixToMultipleInfo.Add(prefix, new MultipleInfo(prefix));
                    // Index fields are registered for reset under every starred level of the path,
                    // so Clear of any enclosing prefix puts the index back to -1.
                    if(isIndex)
                    {
                        foreach (var multiplePrefix in GetAllMultiplePrefixes(GetPrefixWithStars(rawVariableInfo.Path)))
                        {
                            if(!pathPrefixToMultipleInfo.ContainsKey(multiplePrefix))
                                pathPrefixToMultipleInfo.Add(multiplePrefix, new MultipleInfo(multiplePrefix));
                            pathPrefixToMultipleInfo[multiplePrefix].TryAddFieldForClear(fieldInfo, rawVariableInfo.Path);
                        }
                        // Only the variable's own prefix counts the index up in CountStartInc;
                        // outer prefixes merely reset it.
                        pathPrefixToMultipleInfo[prefix].IndexFieldInfos.Add(fieldInfo);
                    }
                    else
                    {
                        // A non-index starred variable gets a FieldsContainer holding its count
                        // and aggregation fields. Its CurrentFieldInfo is reset by this prefix's
                        // Clear.
                        var fieldsContainer = GetFieldsContainer(rawVariableInfo, fieldInfo, aggrFuncNameToMethodInfos, contextTypeBuilder);
                        pathPrefixToMultipleInfo[prefix].FieldsContainers.Add(fieldsContainer);
                        pathPrefixToMultipleInfo[prefix].TryAddFieldForClear(fieldsContainer.CurrentFieldInfo, rawVariableInfo.Path);
                        // A 'list' aggregation with its own prefix also needs a MultipleInfo for
                        // GetPrefix of that prefix, so per-prefix methods get emitted for it.
                        var listFuncInfo = fieldsContainer.AggrInfos.FirstOrDefault(x => x.AggrFunc == "list" && x.Prefix != "");
                        if (listFuncInfo != null)
                        {
                            var pathPrefixBeforeList = GetPrefix(listFuncInfo.Prefix);
                            if (!pathPrefixToMultipleInfo.ContainsKey(pathPrefixBeforeList))
                                pathPrefixToMultipleInfo.Add(pathPrefixBeforeList, new MultipleInfo(pathPrefixBeforeList));
                        }
                    }
                }
            }

            // Mix variables are visited in topological order, so each field is defined after those
            // of the variables it depends on. A mix field is named by the variable name and typed
            // from its declared type, not from its path.
            foreach (var mixVariableInfo in CalculationHelper.SortInTopologicalOrder(propertySet.MixVariableInfos, propertySet))
            {
                if (mixVarNameToFieldInfo.ContainsKey(mixVariableInfo.Name)) continue;
                var fieldName = mixVariableInfo.Name;
                var fieldType = mixVariableInfo.Type.ToOperationResultType().RealType;
                var fieldBuilder = contextTypeBuilder.DefineField(
                    fieldName,
                    fieldType,
                    FieldAttributes.Public);
                var fieldInfo = fieldBuilder;
                mixVarNameToFieldInfo.Add(mixVariableInfo.Name, (fieldInfo, mixVariableInfo.Path));
                if (mixVariableInfo.Path.Contains("*"))
                {
                    var prefix = GetPrefix(mixVariableInfo.Path);
                    if (!pathPrefixToMultipleInfo.ContainsKey(prefix))
                        pathPrefixToMultipleInfo.Add(prefix, new MultipleInfo(prefix));
                    var fieldsContainer = GetFieldsContainer(mixVariableInfo, fieldInfo, aggrFuncNameToMethodInfos, contextTypeBuilder);
                    pathPrefixToMultipleInfo[prefix].FieldsContainers.Add(fieldsContainer);
                    pathPrefixToMultipleInfo[prefix].TryAddFieldForClear(fieldsContainer.CurrentFieldInfo, mixVariableInfo.Path);
                }
            }

            // ToList materializes the aggregations before the loop, because the loop adds keys to
            // the dictionary whose values it would otherwise be enumerating. Each aggregation with
            // a prefix is reset by Clear of that prefix, and 'count' ones are also restored to 0
            // after clearing.
            foreach (var aggr in pathPrefixToMultipleInfo.Values.SelectMany(m => m.FieldsContainers.Select(x => x.AggrInfos.Where(a => a.Prefix != ""))).SelectMany(x => x).ToList())
            {
                var pathPrefixBeforeAggr = GetPrefix(aggr.Prefix);
                if (!pathPrefixToMultipleInfo.ContainsKey(pathPrefixBeforeAggr))
                    pathPrefixToMultipleInfo.Add(pathPrefixBeforeAggr, new MultipleInfo(pathPrefixBeforeAggr));
                pathPrefixToMultipleInfo[pathPrefixBeforeAggr].TryAddFieldForClear(aggr.Field, aggr.Prefix);
                if (aggr.AggrFunc == "count")
                    pathPrefixToMultipleInfo[pathPrefixBeforeAggr].TryAddFieldDefault(aggr.Field, 0);
            }

            // Every used property except those matching '/' gets a MultipleInfo for its prefix,
            // which the cooldown grouping and the force flags rely on.
            foreach (var prop in propertySet.PropertiesScope.GetUsedProperties().Where(p => p.Match != "/"))
            {
                var pathPrefixBeforeAggr = GetPrefix(prop.Match);
                if (!pathPrefixToMultipleInfo.ContainsKey(pathPrefixBeforeAggr))
                    pathPrefixToMultipleInfo.Add(pathPrefixBeforeAggr, new MultipleInfo(pathPrefixBeforeAggr));
            }

            return (rawVarNameToFieldInfo, mixVarNameToFieldInfo, pathPrefixToMultipleInfo);
        }

        // FilterFunctionNames нужны, чтобы подсчитывать элемент только тогда, когда в пути,
        // ведущем к этому элементу, стоит filter, возвращающий true
        private FieldsContainer GetFieldsContainer(IRawVariableInfo varInfo,
                                                   FieldInfo fieldInfo,
                                                   Dictionary<string, MethodInfo> aggrFuncNameToMethodInfos,
                                                   TypeBuilder contextTypeBuilder)
        {
            var aggrInfos = new List<AggrInfo>();
            // These names match those produced in BuildFilterFunctions, so count-and-aggregate can
            // look them up.
            var filterFunctionNames = varInfo.PathPrefixToFilterInfo
                                             .Select(kv => FilterInfo.GetFilterFuncName(kv.Key,
                                                                                        kv.Value.OriginalExpression))
                                             .ToList();
            // Для каждой переменной заводим счетчик, который увеличивается для каждого элемента, следующего за последней "*"
            // T.e. foreach(var x in data) count_@_Sum++ и для каждой агрегации заводится отдельное поле в контексте
            var countFieldInfo = contextTypeBuilder.DefineField("Count_" + GetPrefix(varInfo.Path), typeof(decimal?), FieldAttributes.Public);
            foreach (var (aggrName, aggrParam) in varInfo.AggrFuncs)
            {
                var fieldName = varInfo.Name + "_" + aggrName + "_" + aggrParam;
                // 'first' needs no aggregation method; its field has the variable's own field
                // type.
                if (aggrName == "first")
                {
                    var innerFieldInfo = contextTypeBuilder.DefineField(fieldName, fieldInfo.FieldType, FieldAttributes.Public);
                    aggrInfos.Add(new AggrInfo(aggrName, innerFieldInfo, null, aggrParam));
                }
                else
                {
                    var currentAggrFuncName = aggrName + "AggrFunc";
                    // Built-ins are found as '<name>AggrFunc' and user functions by their plain
                    // name. An aggregation with neither key throws KeyNotFoundException.
                    var methodInfo = aggrFuncNameToMethodInfos.ContainsKey(currentAggrFuncName)
                                         ? aggrFuncNameToMethodInfos[currentAggrFuncName]
                                         : aggrFuncNameToMethodInfos[aggrName];
                    // A generic aggregation is closed over the variable field's type; a string
                    // field, for example, yields the string version of a one-parameter generic
                    // method. More than one type parameter is rejected.
                    if (methodInfo.IsGenericMethod)
                    {
                        if (methodInfo.GetGenericArguments().Length != 1)
                            throw new InvalidOperationException(
                                "В функциях агрегации поддерживается только один generic аргумент");
                        methodInfo = methodInfo.MakeGenericMethod(fieldInfo.FieldType);
                    }

                    // Variables that come from a filter keep only their 'list' aggregations; other
                    // aggregations get neither a field nor an AggrInfo.
                    var innerFieldInfo = varInfo.FromFilter && aggrName != "list"
                                             ? null
                                             : contextTypeBuilder.DefineField(
                                                 fieldName,
                                                 methodInfo.ReturnType,
                                                 FieldAttributes.Public);
                    if (innerFieldInfo != null)
                        aggrInfos.Add(new AggrInfo(aggrName, innerFieldInfo, methodInfo, aggrParam));
                }
            }
            // Only mix variables carry a root operation; for raw variables it is null.
            var rootOperation = (varInfo as IMixVariableInfo)?.RootOperation;
            return new FieldsContainer(varInfo.Name, varInfo.Path, fieldInfo, filterFunctionNames, countFieldInfo, aggrInfos, rootOperation);
        }

        // Путь в словаре идет без *. Например: data/elem/* -> data/elem, а data/*/elem -> data
        private static string GetPrefixWithStars(string path)
        {
            var prefixLength = path.LastIndexOf('*') - 1;
            return prefixLength > 0 ? path.Substring(0, prefixLength) : "/";
        }

        private static string GetPrefix(string path) => GetPrefixWithStars(path).Replace("/*", "");

        private static IEnumerable<string> GetAllMultiplePrefixes(string path)
        {
            var current = string.Empty;
            foreach (var ch in path)
            {
                if (ch == '*')
                {
                    yield return current.Substring(0, current.Length - 1);
                }
                else
                {
                    current += ch.ToString();
                }
            }
        }

        private FilterFunctionsContainer BuildFilterFunctions(List<IRawVariableInfo> rawVariableInfos,
                                                              IPropertySet propertySet,
                                                              Dictionary<string, FieldInfo> rawVarNameToFieldInfo,
                                                              TypeBuilder contextTypeBuilder,
                                                              Dictionary<string, MultipleInfo> pathPrefixToMultipleInfo,
                                                              string namespacePrefix)
        {
            var funcNameToMethodInfo = new Dictionary<string, MethodInfo>();
            var pathPrefixToFields = new Dictionary<string, List<FieldInfo>>();
            // Flattens the filter entries of all variables. The same filter name appearing in two
            // variables yields one method.
            foreach (var kv in rawVariableInfos.Select(rawVariableInfo => rawVariableInfo.PathPrefixToFilterInfo).SelectMany(x => x))
            {
                var filterPathPrefix = kv.Key;
                var filterInfo = kv.Value;
                var funcName = FilterInfo.GetFilterFuncName(filterPathPrefix, filterInfo.OriginalExpression);
                if (funcNameToMethodInfo.ContainsKey(funcName))
                    continue;
                var (methodBuilder, fieldBuilder) = BuildFilterFunction(propertySet, rawVarNameToFieldInfo, funcName, filterInfo.Operation, contextTypeBuilder, pathPrefixToMultipleInfo, namespacePrefix);
                var prefix = filterPathPrefix.Replace("/*", "");
                if (!pathPrefixToFields.ContainsKey(prefix)) pathPrefixToFields.Add(prefix, new List<FieldInfo>());
                pathPrefixToFields[prefix].Add(fieldBuilder);
                funcNameToMethodInfo.Add(funcName, methodBuilder);
            }
            return new FilterFunctionsContainer(funcNameToMethodInfo, pathPrefixToFields);
        }

        /// <summary>
        /// Emits a parameterless bool method plus a bool? field of the same name that caches its
        /// result. The filter operation is compiled into the branch taken while the field has no
        /// value, and the method returns the stored value. A filter is thus evaluated once, until
        /// Clear sets the cache back to null.
        /// </summary>
        private (MethodBuilder, FieldBuilder) BuildFilterFunction(IPropertySet propertySet,
                                                                  Dictionary<string, FieldInfo> rawVarNameToFieldInfo,
                                                                  string funcName,
                                                                  IOperation filterOperation,
                                                                  TypeBuilder contextTypeBuilder,
                                                                  Dictionary<string, MultipleInfo> pathPrefixToMultipleInfo,
                                                                  string namespacePrefix)
        {
            var methodBuilder = contextTypeBuilder.DefineMethod(
                                    funcName,
                                    MethodAttributes.Public,
                                    typeof(bool),
                                    new Type[0]);
            var calculatedVariableNames = new HashSet<string>(propertySet.CalculatedVariableInfos.Select(v => v.Name));
            using (var il = new GroboIL(methodBuilder))
            {
                var fieldBuilder = contextTypeBuilder.DefineField(funcName, typeof(bool?), FieldAttributes.Public);
                // Для каждой фильтрующей функции создается бранч компиляции
                var context = CompilationContext.Create(il, null, rawVarNameToFieldInfo, new Dictionary<string, (FieldInfo, string)>(),
                                                        propertySet, pathPrefixToMultipleInfo, namespacePrefix, "", null, null, null, null);
                // As with cooldown methods, only the calculated variables the filter reads
                // directly are set up.
                var directlyUsedCalculatedVariables = filterOperation.GetDirectlyUsedVariables(propertySet).Where(calculatedVariableNames.Contains);
                context.InitializeCalculatedVariables(directlyUsedCalculatedVariables, operationCompilerFactory, propertySet);
                il.EmitIfThen(
                    _il =>
                    {
                        _il.Ldarg(0);
                        _il.Ldflda(fieldBuilder);
                        // Ldflda gives the address of the nullable field, so HasValue is called on
                        // the field in place.
                        _il.SafeCall(typeof(bool?).GetProperty("HasValue")?.GetGetMethod());
                        _il.EmitNot();
                    },
                    _il =>
                    {
                        // 'this' is pushed before compiling so the converted bool? result can be
                        // stored into the cache field.
                        _il.Ldarg(0);
                        operationCompilerFactory.Compile(filterOperation, context);
                        _il.ConvertType(typeof(bool), typeof(bool?));
                        _il.Stfld(fieldBuilder);
                    });
                il.Ldarg(0);
                il.Ldfld(fieldBuilder);
                // Converting the now-filled bool? back to bool makes every call return the cached
                // result.
                il.ConvertType(typeof(bool?), typeof(bool));
                il.Ret();
                return (methodBuilder, fieldBuilder);
            }
        }

        /// <summary>
        /// Emits the per-prefix reset method. Filter caches become null, each registered field is
        /// cleared according to its kind, defaults are restored, and the force flag becomes false.
        /// </summary>
        private void BuildClear(MultipleInfo multipleInfo, Dictionary<string, List<FieldInfo>> pathPrefixToFilterCache, FieldInfo forceFlag, TypeBuilder contextTypeBuilder)
        {
            var methodBuilder = contextTypeBuilder.DefineMethod(
                multipleInfo.ClearMethodName,
                MethodAttributes.Public,
                typeof(void),
                new Type[0]);
            using (var il = new GroboIL(methodBuilder))
            {
                // Filter caches are keyed by the same star-free prefix as MultipleInfo, so only
                // filters declared at this prefix are reset.
                var filterFields = pathPrefixToFilterCache.ContainsKey(multipleInfo.PathPrefix) ? pathPrefixToFilterCache[multipleInfo.PathPrefix] : new List<FieldInfo>();
                // Обнуляем кэш фильтров
                foreach (var filterField in filterFields)
                {
                    il.Ldarg(0);
                    // A fresh default local of type bool?, holding no value, is the null stored
                    // into each cache.
                    var nullValue = il.DeclareLocal(typeof(bool?), false);
                    il.Ldloca(nullValue);
                    il.Initobj(typeof(bool?));
                    il.Ldloc(nullValue);
                    il.Stfld(filterField);
                }
                // Обнуляем поля, куда собирается информация
                foreach (var fieldInfo in multipleInfo.FieldsForClear)
                {
                    var fieldInfo2 = fieldInfo.FieldInfo;
                    il.Ldarg(0);
                    // List<> fields are emptied in place rather than replaced, so the object
                    // created in the constructor is kept.
                    if (fieldInfo2.FieldType.IsGenericType && fieldInfo2.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        il.Ldfld(fieldInfo2);
                        il.SafeCall(fieldInfo2.FieldType.GetMethod("Clear"));
                    }
                    else if (tokenizer.IsIndex(fieldInfo.Path))
                    {
                        // Index fields go back to -1, the same start value the constructor uses,
                        // so the next CountStartInc makes them 0.
                        il.LoadDecimal(-1);
                        il.ConvertToNullable(typeof(decimal));
                        il.Stfld(fieldInfo2);
                    }
                    else
                    {
                        // All other fields, including count and aggregation fields, are set to
                        // null.
                        il.LoadNull(fieldInfo2.FieldType);
                        il.Stfld(fieldInfo2);
                    }
                }
                // Восстановление default'ов для агрегаций
                foreach (var fieldInfoWithDefault in multipleInfo.FieldDefaults)
                {
                    // Defaults are applied after clearing, so a 'count' field cleared to null ends
                    // up at 0. Entries without a value leave the null in place.
                    var fieldInfo = fieldInfoWithDefault.FieldInfo;
                    var defaultValue = fieldInfoWithDefault.DefaultValue;
                    if (defaultValue.HasValue)
                    {
                        il.Ldarg(0);
                        // Defaults are stored as decimal? values; in this emitter only 'count'
                        // aggregations register one, namely 0.
                        il.LoadNullableDecimal(defaultValue.Value);
                        il.Stfld(fieldInfo);
                    }
                }
                // Resetting the force flag lets the next Force call run its cooldown functions
                // again.
                il.Ldarg(0);
                il.Ldc_I4(0);
                il.Stfld(forceFlag);
                il.Ret();
            }
        }

        // В конструкторе контекста заполняется начальное значение для свойств
        // Для полей с префиксом "*" заполняется начальное значение List'ом, куда собирается информация
        private void BuildContextCtor(FieldInfo visitedTreeNodeFieldInfo,
                                      Type visitedTreeNodeType,
                                      List<FieldInfo> countFieldInfos,
                                      List<FieldInfo> privateSetFieldInfos,
                                      TypeBuilder contextTypeBuilder,
                                      List<FieldInfo> indexFieldInfos,
                                      List<FieldInfo> pluginFields)
        {
            // The constructor takes an IPluginInstanceProvider and a GlobalContainer as arguments
            // 1 and 2; argument 0 is the instance.
            var ctorArgumentTypes = new[] { typeof(IPluginInstanceProvider), typeof(GlobalContainer) };
            var constructor = contextTypeBuilder.DefineConstructor(MethodAttributes.Public, CallingConventions.HasThis, ctorArgumentTypes);
            constructor.DefineParameter(1, ParameterAttributes.In, "pluginInstanceProvider");
            constructor.DefineParameter(2, ParameterAttributes.In, "globalContainer");
            using (var il = new GroboIL(constructor))
            {
                il.Ldarg(0);
                il.Ldarg(2);
                // Calls ContextBase's non-public constructor that takes the GlobalContainer before
                // any field is set.
                il.SafeCall(typeof(ContextBase).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new []{typeof(GlobalContainer)}, new ParameterModifier[0]));
                il.Ldarg(0);
                // The visited-tree-node type must have a public parameterless constructor.
                il.SafeNewobj(visitedTreeNodeType.GetConstructor(new Type[0]));
                il.Stfld(visitedTreeNodeFieldInfo);
                // Count fields start at 0 rather than null, matching the default that Clear
                // restores.
                foreach (var countFieldInfo in countFieldInfos)
                {
                    il.Ldarg(0);
                    il.LoadNullableDecimal(0);
                    il.Stfld(countFieldInfo);
                }
                foreach (var privateSetFieldInfo in privateSetFieldInfos)
                {
                    il.Ldarg(0);
                    il.SafeNewobj(privateSetFieldInfo.FieldType.GetConstructor(new Type[0]));
                    il.Stfld(privateSetFieldInfo);
                }
                foreach (var indexFieldInfo in indexFieldInfos)
                {
                    il.Ldarg(0);
                    il.LoadDecimal(-1);
                    il.ConvertToNullable(typeof(decimal));
                    il.Stfld(indexFieldInfo);
                }
                foreach (var pluginField in pluginFields)
                {
                    il.Ldarg(0);
                    il.Ldarg(1);
                    // Each plugin field is filled by calling the provider's generic Get, closed
                    // over the field's plugin type.
                    il.SafeCall(typeof(IPluginInstanceProvider).GetMethod(nameof(IPluginInstanceProvider.Get))?.MakeGenericMethod(pluginField.FieldType));
                    il.Stfld(pluginField);
                }
                il.Ret();
            }
        }

        /// <summary>
        /// Emits Execute, which compiles the whole properties scope into one body guarded by
        /// ContextBase.IsPropertiesCalculated. The first call raises the properties and sets the
        /// flag; later calls skip the scope.
        /// </summary>
        private void BuildExecute(IPropertySet propertySet,
                                  Dictionary<string, FieldInfo> rawVarNameToFieldInfo,
                                  Dictionary<string, (FieldInfo FieldInfo, string Path)> mixVarNameToFieldInfo,
                                  Dictionary<string, MultipleInfo> multipleInfos,
                                  TypeBuilder contextTypeBuilder,
                                  ModuleBuilder module,
                                  string namespacePrefix,
                                  Dictionary<string, FieldInfo> pluginToFieldInfo,
                                  Dictionary<string, FieldInfo> patternToRegexField)
        {
            var methodBuilder = contextTypeBuilder.DefineMethod(
                "Execute",
                MethodAttributes.Public,
                typeof(void),
                new Type[0]);
            using (var il = new GroboIL(methodBuilder))
            {
                // IsPropertiesCalculated is a ContextBase field that the emitted code reads and
                // writes directly.
                var isCalculatedField = typeof(ContextBase).GetField("IsPropertiesCalculated");
                var compilationContext = CompilationContext.Create(il,
                                                                   module,
                                                                   rawVarNameToFieldInfo,
                                                                   mixVarNameToFieldInfo,
                                                                   propertySet,
                                                                   multipleInfos,
                                                                   namespacePrefix,
                                                                   "",
                                                                   null,
                                                                   pluginToFieldInfo,
                                                                   patternToRegexField,
                                                                   null);
                // Calculated variables used directly by Gg-mode properties are prepared outside
                // the guard, ahead of the scope's code.
                var usedCalculatedVariables = propertySet.GetDirectlyUsedCalculatedVariables(PropertyCollectingMode.Gg);
                compilationContext.InitializeCalculatedVariables(usedCalculatedVariables, operationCompilerFactory, propertySet);
                il.EmitIfThen(
                    _il =>
                    {
                        _il.Ldarg(0);
                        _il.Ldfld(isCalculatedField);
                        _il.EmitNot();
                    },
                    _il =>
                    {
                        CompileScope(_il, propertySet.PropertiesScope, compilationContext);
                        _il.Ldarg(0);
                        _il.Ldc_I4(1);
                        _il.Stfld(isCalculatedField);
                    });
                il.Ret();
            }
        }

        /// <summary>
        /// Walks the scope tree depth first, emitting code for combined scopes in the order of
        /// their inner scopes. An unknown scope type stops emission with InvalidOperationException.
        /// </summary>
        private void CompileScope(GroboIL il, IPropertiesScope propertiesScope, ICompilationContext compilationContext)
        {
            switch (propertiesScope)
            {
            case CombinedPropertiesScope combinedPropertiesScope:
                foreach (var innerPropertiesScope in combinedPropertiesScope.InnerScopes)
                    CompileScope(il, innerPropertiesScope, compilationContext);
                break;
            case SinglePropertyScope singlePropertyScope:
                CompileSinglePropertyScope(il, singlePropertyScope, compilationContext);
                break;
            case ChoosePropertiesScope choosePropertiesScope:
                CompilePropertiesChooseScope(il, choosePropertiesScope, compilationContext);
                break;
            default:
                throw new InvalidOperationException($"Не известный PropertiesScope: {propertiesScope}");
            }
        }

        /// <summary>
        /// Only Gg and All modes emit code here. Properties in other modes, such as Cooldown, are
        /// raised by the cooldown methods instead.
        /// </summary>
        private void CompileSinglePropertyScope(GroboIL il,
                                                SinglePropertyScope singlePropertyScope,
                                                ICompilationContext compilationContext)
        {
            if (singlePropertyScope.PropertyInfo.Mode == PropertyCollectingMode.Gg)
                RaiseProperty(il, singlePropertyScope.PropertyInfo, compilationContext);
            if (singlePropertyScope.PropertyInfo.Mode == PropertyCollectingMode.All)
                RaiseProperties(il, singlePropertyScope.PropertyInfo, compilationContext);
        }

        /// <summary>
        /// Emits a first-match chain: cases are tested in order, and the first one whose condition
        /// is true raises its properties and jumps to the end. A case without a condition always
        /// matches, so with cases 'if a', 'if b' and one without a condition, the last acts as the
        /// else branch.
        /// </summary>
        private void CompilePropertiesChooseScope(GroboIL il,
                                                  ChoosePropertiesScope choosePropertiesScope,
                                                  ICompilationContext compilationContext)
        {
            var choosePropertiesCases = choosePropertiesScope.Cases;
            var endLabel = il.DefineLabel("end");
            foreach (var choosePropertiesCase in choosePropertiesCases)
            {
                var condition = choosePropertiesCase.Condition;
                var properties = choosePropertiesCase.Properties;
                var trueLabel = il.DefineLabel("true");
                var falseLabel = il.DefineLabel("false");
                if (condition != null)
                {
                    // A condition must compile to Bool; anything else stops emission with
                    // InvalidOperationException.
                    var resultType = operationCompilerFactory.Compile(condition, compilationContext);
                    if (resultType != OperationResult.Bool)
                        throw new InvalidOperationException(
                            $"Результат операции 'if' должен быть 'boolean', но был '{resultType}'");
                    // A true condition jumps into this case's properties. A false one skips to
                    // falseLabel, where the next case's test begins.
                    il.Brtrue(trueLabel);
                    il.Br(falseLabel);
                }
                // Without a condition nothing branches to falseLabel, so control falls straight
                // into this case's properties.
                il.MarkLabel(trueLabel);
                foreach (var propertyInfo in properties)
                    RaiseProperty(il, propertyInfo, compilationContext);
                // After raising, control leaves the whole chain, so later cases are not tested.
                il.Br(endLabel);
                il.MarkLabel(falseLabel);
            }
            il.MarkLabel(endLabel);
        }

        /// <summary>
        /// Compiles the property's operation, which leaves its value on the stack, and hands the
        /// value's type to the overload below.
        /// </summary>
        private void RaiseProperty(GroboIL il,
                                   IPropertyInfo propertyInfo,
                                   ICompilationContext compilationContext)
        {
            var resultType = operationCompilerFactory.Compile(propertyInfo.RootOperation, compilationContext);
            RaiseProperty(il, resultType.ToType(), propertyInfo, compilationContext);
        }

        /// <summary>
        /// Takes the value already on the stack and raises it as a Property, unless AllowNull is
        /// false and the value is null.
        /// </summary>
        private void RaiseProperty(GroboIL il,
                                   Type resultType,
                                   IPropertyInfo propertyInfo,
                                   ICompilationContext compilationContext)
        {
            // Storing the value in a local lets it be tested for null and reloaded after the name
            // template is compiled onto the stack.
            var localValue = il.DeclareLocal(resultType);
            il.Stloc(localValue);
            il.EmitIfThen(
                () =>
                {
                    // With AllowNull the test is the constant 1, so the property is raised even
                    // when the value is null.
                    if (!propertyInfo.AllowNull)
                        il.IsNotNull(resultType, localValue);
                    else
                        il.Ldc_I4(1);
                },
                () =>
                {
                    // 'this' is loaded first as the instance for ContextBase.RaiseProperty. The
                    // property name is compiled as a format template, so the raised name is
                    // whatever that template produces at run time.
                    il.Ldarg(0);
                    operationCompilerFactory.Compile(
                        FormatOperationParser.CreateFromTemplate(propertyInfo.Name),
                        compilationContext);
                    il.Ldloc(localValue);
                    // The value is converted to string. Property then gets the three strings
                    // pushed: the formatted name, the value and the description (or null).
                    il.ConvertType(resultType, typeof(string));
                    if (propertyInfo.Description != null)
                        il.Ldstr(propertyInfo.Description);
                    else
                        il.Ldnull();
                    il.SafeNewobj(
                        typeof(Property).GetConstructor(
                            new[] { typeof(string), typeof(string), typeof(string) }));
                    il.SafeCall(typeof(ContextBase).GetMethod("RaiseProperty"));
                });
        }

        /// <summary>
        /// Used for All-mode properties. The operation must produce an IEnumerable, and every
        /// element is raised as a separate property with the same name template and description.
        /// </summary>
        private void RaiseProperties(GroboIL il,
                                     IPropertyInfo propertyInfo,
                                     ICompilationContext compilationContext)
        {
            var resultType = operationCompilerFactory.Compile(propertyInfo.RootOperation, compilationContext);
            if (!(typeof(IEnumerable).IsAssignableFrom(resultType.RealType)))
                throw new InvalidOperationException(
                    $"{resultType.RealType} не реализует {nameof(IEnumerable)}");
            il.EmitIfThenElse(
                () =>
                {
                    // The value is duplicated so the null test consumes a copy. When it is null
                    // the original is popped and nothing is raised; otherwise the original stays
                    // on the stack as the target of GetEnumerator.
                    il.Dup();
                    il.IsNull(resultType.ToType());
                },
                il.Pop,
                () =>
                {
                    // An int counter starting at 0 is handed to the compilation context through
                    // InitializeIndex. It is incremented after each raised element, so it reads 0,
                    // 1, 2 and so on.
                    var iRef = il.DeclareLocal(typeof(int));
                    il.Ldc_I4(0);
                    il.Stloc(iRef);
                    compilationContext.InitializeIndex(iRef);
                    // The public GetEnumerator of the concrete type is used. Its enumerator is
                    // kept in a local whose address is passed, together with the enumerator type,
                    // to MoveNext, Current and Dispose.
                    var getEnumeratorMethodInfo = resultType.RealType.GetMethod("GetEnumerator");
                    var enumeratorType = getEnumeratorMethodInfo.ReturnType;
                    il.Call(getEnumeratorMethodInfo);

                    var enumeratorLocal = il.DeclareLocal(enumeratorType, "enumerator");
                    il.Stloc(enumeratorLocal);
                    il.Ldloca(enumeratorLocal);
                    var moveMethod = getEnumeratorMethodInfo.ReturnType.GetMethod("MoveNext");
                    il.Call(moveMethod, enumeratorType);

                    var end = il.DefineLabel("ret");
                    // An empty sequence jumps straight to the end, where the enumerator is still
                    // disposed.
                    il.Brfalse(end);
                    var cycleStart = il.DefineLabel("cycleStart");
                    il.MarkLabel(cycleStart);

                    il.Ldloca(enumeratorLocal);
                    var currentPropertyInfo = enumeratorType.GetProperty("Current",
                                                                         BindingFlags.Public | BindingFlags.Instance);

                    il.Call(currentPropertyInfo.GetGetMethod(), enumeratorType);

                    // Current is stored and reloaded so that its declared type decides the string
                    // conversion below.
                    var currentLocalVariableInfo = il.DeclareLocal(currentPropertyInfo.GetGetMethod().ReturnType);
                    il.Stloc(currentLocalVariableInfo);
                    il.Ldloc(currentLocalVariableInfo);
                    // Elements typed as object are serialized to JSON; other element types are
                    // converted to string directly.
                    if (currentLocalVariableInfo.Type == typeof(object))
                        il.Call(HackHelpers.GetMethodDefinition<string>(
                            s => JsonHelper.SerializeObject(s)));
                    else
                        il.ConvertType(currentLocalVariableInfo.Type, typeof(string));
                    // Each element goes through the single-value path, so when AllowNull is false
                    // a null element is skipped.
                    RaiseProperty(il, typeof(string), propertyInfo, compilationContext);

                    il.EmitIncrement(iRef);
                    il.Ldloca(enumeratorLocal);
                    il.Call(moveMethod, enumeratorType);
                    // Loops while MoveNext returns true, so the body runs once per element.
                    il.Brtrue(cycleStart);
                    il.MarkLabel(end);
                    il.Ldloca(enumeratorLocal);
                    // Dispose is called through IDisposable on the enumerator's address once the
                    // loop ends, whether or not the sequence had elements.
                    il.Call(HackHelpers.GetMethodDefinition<IDisposable>(x => x.Dispose()), enumeratorType);
                });
        }
    }
}
