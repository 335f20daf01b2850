/*
 * Emits IL that pushes the value of a named variable onto the evaluation stack. LoadVariable picks
 * the source in a fixed order: "$" service locals, then the current function's locals, then a
 * "sum" aggregate field when the prefixes match, then a registered emit delegate, then a
 * calculated variable, then a mix field, then a raw field. InitializeCalculatedVariables must run
 * before the loads that should reuse precomputed locals, because only it fills the cache that
 * CreateVariableAndCalculate checks. Every field read loads argument 0 of the method being
 * emitted, so that method must have as argument 0 an object of the type that declares those
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GrEmit;
using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Dto;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary
{
    internal class VariableLoader : IVariableLoader
    {
        /// <summary>
        /// Declared calculated variables by name. Each entry's RootOperation is compiled to obtain
        /// the value.
        /// </summary>
        private readonly Dictionary<string, ICalculatedVariableInfo> calculatedVariables;
        private readonly Dictionary<string, FieldInfo> rawVarNameToFieldInfo;
        /// <summary>
        /// Only the FieldInfo is used here; the path prefix is ignored.
        /// </summary>
        private readonly Dictionary<string, (FieldInfo fieldInfo, string pathPrefix)> mixVarNameToFieldInfo;
        /// <summary>
        /// Per variable, the aggregate descriptors with their containers. An entry is picked by
        /// AggrFunc and an exact Prefix match.
        /// </summary>
        private readonly Dictionary<string, List<(AggrInfo, FieldsContainer)>> varNameToAggregateFieldInfos;
        /// <summary>
        /// Per-name emit delegates. They win over calculated, mix and raw variables, but not over
        /// service variables, function locals or the "sum" aggregate shortcut.
        /// </summary>
        private readonly Dictionary<string, Func<GroboIL, OperationResult>> varNameToAction;
        private readonly Dictionary<string, MethodInfo> filterFunctionNameToMethodInfo;
        private readonly Dictionary<string, FieldsContainer> varNameToFieldsContainer;
        /// <summary>
        /// Locals for names starting with "$". In this class only InitializeIndex adds one, and
        /// each call replaces the previous "$index".
        /// </summary>
        private readonly Dictionary<string, GroboIL.Local> serviceVariables = new Dictionary<string, GroboIL.Local>();
        /// <summary>
        /// Cache filled only by InitializeCalculatedVariables. On a hit, CreateVariableAndCalculate
        /// emits nothing.
        /// </summary>
        private readonly Dictionary<string, CompilationVarInfo> initializedCalculatedVariables = new Dictionary<string, CompilationVarInfo>();

        /// <summary>
        /// Keeps the passed dictionaries themselves, not copies, so later changes made by the
        /// caller are seen here.
        /// </summary>
        public VariableLoader(
            Dictionary<string, ICalculatedVariableInfo> calculatedVariables,
            Dictionary<string, FieldInfo> rawVarNameToFieldInfo,
            Dictionary<string, (FieldInfo fieldInfo, string pathPrefix)> mixVarNameToFieldInfo,
            Dictionary<string, List<(AggrInfo, FieldsContainer)>> varNameToAggregateFieldInfos,
            Dictionary<string, Func<GroboIL, OperationResult>> varNameToAction,
            Dictionary<string, MethodInfo> filterFunctionNameToMethodInfo,
            Dictionary<string, FieldsContainer> varNameToFieldsContainer)
        {
            this.calculatedVariables = calculatedVariables;
            this.rawVarNameToFieldInfo = rawVarNameToFieldInfo;
            this.mixVarNameToFieldInfo = mixVarNameToFieldInfo;
            this.varNameToAggregateFieldInfos = varNameToAggregateFieldInfos;
            this.varNameToAction = varNameToAction;
            this.filterFunctionNameToMethodInfo = filterFunctionNameToMethodInfo;
            this.varNameToFieldsContainer = varNameToFieldsContainer;
        }

        public OperationResult LoadVariable(string name, string operationMatch,
            IOperationCompilerFactory operationCompilerFactory, ICompilationContext context)
        {
            // A name such as "$index" never reaches the function locals or the fields, and it
            // throws if no local of that name was registered.
            if (name.StartsWith("$"))
                return LoadServiceVariable(name, context).ToOperationResult();
            else if (context.CurrentFuncLocals != null && context.CurrentFuncLocals.ContainsKey(name))
                return LoadFuncVariable(name, context).ToOperationResult();

            if (context.Prefix.Replace("/*", "") == operationMatch.Replace("/*", "") &&
                varNameToAggregateFieldInfos.ContainsKey(name) &&
                varNameToAggregateFieldInfos[name]
                    .Any(x => x.Item1.AggrFunc == "sum" && x.Item1.Prefix == operationMatch))
            {
                var info = varNameToAggregateFieldInfos[name]
                    .First(x => x.Item1.AggrFunc == "sum" && x.Item1.Prefix == operationMatch);
                if (PathHelper.GetMultiplePrefix(info.Item2.VarPath).Replace("/*", "") !=
                    operationMatch.Replace("/*", ""))
                    return LoadAggregate(info, context).ToOperationResult();
            }

            // The delegate's OperationResult is returned unchanged; this class adds no conversion.
            if (varNameToAction.ContainsKey(name))
                return varNameToAction[name](context.Il);
            else if (calculatedVariables.ContainsKey(name))
                return LoadCalculatedVariable(name, operationCompilerFactory, context);
            else
                return (LoadMixVariable(name, context) ?? LoadRawVariable(name, context)).ToOperationResult();
        }

        /// <summary>
        /// Pushes the registered local and reports its type. The exception message gives the
        /// missing name.
        /// </summary>
        private Type LoadServiceVariable(string name, ICompilationContext context)
        {
            if (!serviceVariables.TryGetValue(name, out GroboIL.Local local))
                throw new InvalidOperationException("Не существует служебной переменной с именем " + name);
            context.Il.Ldloc(local);
            return local.Type;
        }

        public void InitializeCalculatedVariables(IEnumerable<string> variableNames,
            IOperationCompilerFactory operationCompilerFactory, ICompilationContext context, IPropertySet propertySet)
        {
            // The names come back from CalculationHelper in the order they will be emitted, so a
            // variable compiled earlier is already cached when a later one loads it.
            var allVariableToInitialize =
                CalculationHelper.GetAllVariablesToCalculateInTopologicalOrder(
                    variableNames, calculatedVariables, propertySet);
            // Assigning through the indexer makes a repeated name harmless: the second call
            // returns the cached info and emits nothing.
            foreach (var variableName in allVariableToInitialize)
                initializedCalculatedVariables[variableName] =
                    CreateVariableAndCalculate(variableName, operationCompilerFactory, context);
        }

        public void InitializeIndex(GroboIL.Local index)
        {
            serviceVariables["$index"] = index;
        }

        /// <summary>
        /// LINQ First throws if no entry has both this aggrFunc and this exact Prefix, and the
        /// indexer throws if the name has no aggregate entries at all.
        /// </summary>
        public Type LoadAggregate(string name, string aggrFunc, string operationMatch, ICompilationContext context)
        {
            var aggrResult =
                varNameToAggregateFieldInfos[name].First(x => x.Item1.AggrFunc == aggrFunc && x.Item1.Prefix == operationMatch);
            return LoadAggregate(aggrResult, context);
        }

        /// <summary>
        /// Reached only after LoadVariable has checked that CurrentFuncLocals holds the name.
        /// </summary>
        private Type LoadFuncVariable(string name, ICompilationContext context)
        {
            var local = context.CurrentFuncLocals[name];
            context.Il.Ldloc(local);
            return local.Type;
        }

        /// <summary>
        /// Without a cached entry, each call compiles the root operation again into a new local, so
        /// uncached calculated variables are recomputed at every load.
        /// </summary>
        private OperationResult LoadCalculatedVariable(string name, IOperationCompilerFactory operationCompilerFactory,
            ICompilationContext context)
        {
            var variableInfo = CreateVariableAndCalculate(name, operationCompilerFactory, context);
            context.Il.Ldloc(variableInfo.Local);
            return variableInfo.ResultType;
        }

        private CompilationVarInfo CreateVariableAndCalculate(string name, IOperationCompilerFactory operationCompilerFactory,
            ICompilationContext context)
        {
            // The declaration check comes first, so an unknown name throws even before the cache
            // is consulted.
            if (!calculatedVariables.TryGetValue(name, out var variableInfo))
                throw new InvalidOperationException($"Calculated variable '{name}' not found");

            if (initializedCalculatedVariables.TryGetValue(name, out var savedVarInfo))
                return savedVarInfo;

            // The compiled operation leaves its value on the stack; Stloc then pops it into a
            // local typed from the result and named after the variable.
            OperationResult operationResult = operationCompilerFactory.Compile(variableInfo.RootOperation, context);
            GroboIL il = context.Il;
            GroboIL.Local local = il.DeclareLocal(operationResult.ToType(), name);
            il.Stloc(local);
            return new CompilationVarInfo(local, operationResult);
        }

        /// <summary>
        /// Reads the aggregate field from argument 0; the IL for the aggregation itself is not
        /// emitted here.
        /// </summary>
        private Type LoadAggregate((AggrInfo, FieldsContainer) info, ICompilationContext context)
        {
            var il = context.Il;
            FieldInfo fieldInfo = info.Item1.Field;
            il.Ldarg(0);
            il.Ldfld(fieldInfo);
            return fieldInfo.FieldType;
        }

        private Type LoadMixVariable(string name, ICompilationContext context)
        {
            var il = context.Il;
            // Returns null without emitting any IL, which lets the caller try the raw field
            // instead.
            if (!mixVarNameToFieldInfo.ContainsKey(name))
                return null;
            var (fieldInfo, _) = mixVarNameToFieldInfo[name];

            il.Ldarg(0);
            il.Ldfld(fieldInfo);

            return fieldInfo.FieldType;
        }

        private Type LoadRawVariable(string name, ICompilationContext context)
        {
            var il = context.Il;
            // This is the last source LoadVariable tries, so a name unknown to every map ends here
            // with this exception.
            if (!rawVarNameToFieldInfo.ContainsKey(name))
                throw new InvalidOperationException($"Raw variable with the name '{name}' is not declared");

            var fieldInfo = rawVarNameToFieldInfo[name];
            // Filtering applies only when the variable has a fields container and at least one
            // filter method is known. In every other case the field is read unguarded.
            if (varNameToFieldsContainer.ContainsKey(name) && filterFunctionNameToMethodInfo.Any())
            {
                var fieldsContainer = varNameToFieldsContainer[name];
                // The indexer throws if the container names a filter function that has no
                // MethodInfo.
                var filterMethods =
                    fieldsContainer.FilterFunctionNames.Select(x => filterFunctionNameToMethodInfo[x]).ToList();
                // The condition is the combined result of the filter methods. When it holds, the
                // field is read; otherwise Ldnull pushes a null reference. Both branches report
                // the field type, which relies on that type accepting a null reference.
                il.EmitIfThenElse(
                    _il => { _il.EmitMethodAnds(filterMethods); },
                    _ =>
                    {
                        il.Ldarg(0);
                        il.Ldfld(fieldInfo);
                    },
                    _ => { il.Ldnull(); }
                );
            }
            else
            {
                il.Ldarg(0);
                il.Ldfld(fieldInfo);
            }

            return fieldInfo.FieldType;
        }
    }
}
