/*
 * Holds the state shared while emitting one method: the GroboIL emitter, the module, name prefixes
 * and lookup tables for plugin and regex fields. Variable and aggregate loads go to a
 * VariableLoader, and function calls go to a FunctionCallLoader. Create builds both from the
 * property set and the multiple-element infos, and each is handed this context back on every call.
 * The constructor is private, so every instance comes from Create. The load methods return the
 * type or result just pushed, which callers use to continue emitting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

using GrEmit;
using GrEmit.Utils;

using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Dto;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Common;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary
{
    internal class CompilationContext : ICompilationContext
    {
        private CompilationContext(GroboIL il, ModuleBuilder moduleBuilder,
            IFunctionLoader functionLoader, IVariableLoader variableLoader, string prefix, string namespacePrefix,
            Dictionary<string, FieldInfo> pluginToFieldInfo, Dictionary<string, FieldInfo> patternToFieldInfo)
        {
            ModuleBuilder = moduleBuilder;
            this.functionLoader = functionLoader;
            Il = il;
            this.variableLoader = variableLoader;
            Prefix = prefix;
            NamespacePrefix = namespacePrefix;
            PluginToFiledInfo = pluginToFieldInfo;
            RegexPatternToFieldInfo = patternToFieldInfo;
        }

        private Dictionary<string, FieldInfo> PluginToFiledInfo { get; }
        private Dictionary<string, FieldInfo> RegexPatternToFieldInfo { get; }
        public GroboIL Il { get; }
        public ModuleBuilder ModuleBuilder { get; }
        /// <summary>
        /// Callers can set this; nothing in this class reads or writes it.
        /// </summary>
        public Dictionary<string, GroboIL.Local> CurrentFuncLocals { get; set; }
        public string Prefix { get; }
        public string NamespacePrefix { get; }

        /// <summary>
        /// Emits only the field load registered for the pattern, so the object the field is read
        /// from must already be on the evaluation stack. An unregistered pattern throws.
        /// </summary>
        public void LoadRegex(RegexOperation regexOperation)
        {
            var pattern = regexOperation.Pattern;
            if (!RegexPatternToFieldInfo.ContainsKey(pattern))
                throw new InvalidOperationException();
            Il.Ldfld(RegexPatternToFieldInfo[pattern]);
        }
        
        /// <summary>
        /// Emits code that pushes a GlobalContainer member and returns its type, so the caller
        /// knows what is on the stack. The lookup is by exact public instance name, and a field is
        /// preferred over a property of the same name.
        /// </summary>
        public Type LoadGlobal(string name)
        {
            var field = typeof(GlobalContainer).GetField(name, BindingFlags.Instance | BindingFlags.Public);
            var prop = typeof(GlobalContainer).GetProperty(name, BindingFlags.Instance | BindingFlags.Public);

            // Argument 0 of the method being emitted is read as a ContextBase, and its private
            // globalContainer field is the object the member is then read from.
            Il.Ldarg(0);
            Il.Ldfld(typeof(ContextBase).GetField("globalContainer", BindingFlags.NonPublic | BindingFlags.Instance)); //загружаем из контекста глобальные переменные
            Type variableType;
            if (field != null)
            {
                Il.Ldfld(field);
                variableType = field.FieldType;
            }
            else if (prop != null)
            {
                Il.SafeCall(prop.GetGetMethod());
                variableType = prop.PropertyType;
            }
            else
            {
                throw new NotSupportedException("Can't find global by name '" + name +
                                                "'. Supported names: ['gfv', 'DateTimeNow', 'NewGuid'].");
            }

            return variableType;
        }

        public OperationResult LoadVariable(string name, string operationMatch, IOperationCompilerFactory operationCompilerFactory) =>
            variableLoader.LoadVariable(name, operationMatch, operationCompilerFactory, this);
        
        public OperationResult LoadVariable(string name, string aggrFunc, string operationMatch, IOperationCompilerFactory operationCompilerFactory)
        {
            // A null aggregate function means a plain load. Otherwise the aggregate result is
            // converted to an OperationResult, so both paths return the same shape.
            if (aggrFunc == null) return variableLoader.LoadVariable(name, operationMatch, operationCompilerFactory, this);
            
            return variableLoader.LoadAggregate(name, aggrFunc, operationMatch, this).ToOperationResult();
        }

        public FieldInfo GetPluginField(string pluginName)
        {
            // Unknown names throw; the table is exactly what Create was given.
            if (!PluginToFiledInfo.TryGetValue(pluginName, out var fieldInfo))
                throw new InvalidOperationException("Нет плагина с именем " + pluginName);
            return fieldInfo;
        }
        
        public Type LoadCall(CallOperation callOperation, IOperationCompilerFactory operationCompilerFactory)
        {
            // A null type means no function matched the call.
            var type = functionLoader.TryLoadCall(callOperation, operationCompilerFactory, this);
            if (type == null) throw new InvalidOperationException("Нет функции с именем " + callOperation.Name);
            return type;
        }

        /// <summary>
        /// Builds the lookup tables the two loaders need. The optional filter-function and
        /// per-variable action tables default to empty, but the plugin and regex tables are passed
        /// on as given. They must therefore be supplied if GetPluginField or LoadRegex will be
        /// used.
        /// </summary>
        public static CompilationContext Create(
            GroboIL il,
            ModuleBuilder module,
            Dictionary<string, FieldInfo> rawVarNameToFieldInfo,
            Dictionary<string, (FieldInfo field, string foundVarName)> mixVarNameToFieldInfo,
            IPropertySet propertySet,
            Dictionary<string, MultipleInfo> multipleInfos,
            string namespacePrefix,
            string prefix = "",
            Dictionary<string, MethodInfo> filterFunctionNameToMethodInfo = null,
            Dictionary<string, FieldInfo> pluginToFieldInfo = null,
            Dictionary<string, FieldInfo> patternToRegexField = null,
            Dictionary<string, Func<GroboIL, OperationResult>> varNameToAction = null)
        {
            //ключ -- название по которому можно обратиться соответствующему фильтру,
            //будь то сложная агрегирующая функция или простое обращение к переменной с агрегированием
            //пример -- sum(Часть/Переменная), где можно обратиться к sum(Часть/Переменная) в
            //расчётных переменных и перменных, задействующих эту агрегирующую функцию
            //значение -- разбитые по filterFunctionName путь, путь до переменной, тип переменной и её поле (локальные фильтры)
            var aggrInfosDict = multipleInfos
                .SelectMany(x => x.Value.FieldsContainers)
                .ToDictionary(c => c.VarName,
                    c => c.AggrInfos.Select(x => (x, c)).ToList());

            // ToDictionary throws on duplicate calculated-variable names, and also on duplicate
            // VarName values across all fields containers, here and in the table below.
            var filterVariableNameToCalculatedVariableInfo = propertySet.CalculatedVariableInfos.ToDictionary(x => x.Name, x => x);
            var filterVariablesNameToFieldsContainer =
                multipleInfos.SelectMany(x => x.Value.FieldsContainers).ToDictionary(c => c.VarName, c => c);

            // The two optional tables that may be null are replaced by empty ones before they
            // reach the loader.
            var variableLoader = new VariableLoader(filterVariableNameToCalculatedVariableInfo,
                rawVarNameToFieldInfo,
                mixVarNameToFieldInfo,
                aggrInfosDict,
                varNameToAction ?? new Dictionary<string, Func<GroboIL, OperationResult>>(),
                filterFunctionNameToMethodInfo ?? new Dictionary<string, MethodInfo>(),
                filterVariablesNameToFieldsContainer);

            // Functions are keyed by name, so two functions with the same name make ToDictionary
            // throw.
            var functionLoader = new FunctionCallLoader(
                propertySet.FunctionInfos.ToDictionary(info => info.Name, info => info));

            return new CompilationContext(il, module, functionLoader, variableLoader, prefix, namespacePrefix,
                pluginToFieldInfo, patternToRegexField);
        }

        public void InitializeCalculatedVariables(IEnumerable<string> calculatedVariables,
            IOperationCompilerFactory operationCompilerFactory, IPropertySet propertySet)
        {
            variableLoader.InitializeCalculatedVariables(calculatedVariables, operationCompilerFactory, this,
                propertySet);
        }

        public void InitializeIndex(GroboIL.Local index)
        {
            variableLoader.InitializeIndex(index);
        }

        private readonly IVariableLoader variableLoader;
        private readonly IFunctionLoader functionLoader;
    }
}
