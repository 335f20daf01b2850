/*
 * Emits IL that builds aggregates for a FieldsContainer. The public Aggregate first emits the
 * mix-variable step: the container's operation result is stored into its current field, but only
 * while that field is still null and the filter methods named by the container hold. For each
 * AggrInfo that has a field, it then emits a guarded block. The guard uses those filters, plus a
 * non-null check of the current field when the variable path is not an element path, and the body
 * is emitted by the function the aggregate factory returns. All emitted field access goes through
 * argument 0.
 */
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Dto;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Aggr;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar.Path;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using GrEmit;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary
{
    // Производит аггрегацию по переменной, описанной в container'е
    internal class VariableAggregator : IVariableAggregator
    {
        public VariableAggregator(
            Dictionary<string, MethodInfo> filterFunctionNameToMethodInfo,
            IAggrFuncFactory aggrFuncFactory,
            IPathTokenizer tokenizer)
        {
            Tokenizer = tokenizer;
            FilterFunctionNameToMethodInfo = filterFunctionNameToMethodInfo;
            AggrFuncFactory = aggrFuncFactory;
        }

        private IAggrFuncFactory AggrFuncFactory { get; }

        private IPathTokenizer Tokenizer { get; }

        public Dictionary<string, MethodInfo> FilterFunctionNameToMethodInfo { get; }

        // Генерирует код для аггрегации
        public void Aggregate(FieldsContainer fieldsContainer, IOperationCompilerFactory operationCompilerFactory, ICompilationContext context)
        {
            // This must come first, so the aggregation code below reads the current field after it
            // may have been filled.
            CalculateMixVariable(fieldsContainer, context, operationCompilerFactory);

            foreach (var info in fieldsContainer.AggrInfos)
            {
                var aggrField = info.Field;

                // Entries without a field produce no code.
                if(aggrField == null)
                    continue;

                Aggregate(fieldsContainer, info, context);
            }
        }

        // Вычисляет значение переменной в случае кадрирования через фильтр (MixVariable = Condition(arg) ? arg : null)
        private void CalculateMixVariable(FieldsContainer container, ICompilationContext context, IOperationCompilerFactory operationCompilerFactory)
        {
            // Without an operation there is no value to compute, so no IL is emitted for this
            // step.
            if (container.Operation == null)
                return;
            var il = context.Il;
            var aggrField = container.CurrentFieldInfo;

            // Получаем методы, относящиеся к функциям фильтрации
            var filterMethods = container.FilterFunctionNames.Select(x => FilterFunctionNameToMethodInfo[x]).ToList();

            // Формируем condition для Условно-if, где условно необходимо присвоить значение container.Operation переменной аггрегата
            CompilerHelper.EmitIfThen(il,
                () => // ЕСЛИ
                {
                    // Argument 0 is the object that owns the container's fields.
                    il.Ldarg(0);
                    il.Ldfld(aggrField);
                    CompilerHelper.IsNull(il, aggrField.FieldType);       // (aggrContainer == null)
                    CompilerHelper.EmitMethodAnds(il, filterMethods);     // AND (Filter1(MixVariable) && ... && FilterN(MixVariable))
                    // Combines the null check with the filter result, so the assignment happens
                    // only once, on the first passing evaluation.
                    il.And();
                },
                () => // ТО
                {
                    // The target object is pushed before the value is computed, so Stfld finds the
                    // object below the value on the stack.
                    il.Ldarg(0);

                    var mixVarRes = operationCompilerFactory.Compile(container.Operation, context);
                    // Converts from the type the operation actually produced to the field's
                    // declared type, because the two may differ.
                    ConvertCompilerHelper.ConvertType(il, mixVarRes.RealType, container.CurrentFieldInfo.FieldType);
                    il.Stfld(aggrField);
                }
            );
        }

        // Производит аггрегацию для одного container'a.
        // Правила аггрегации определяются наличием и содержанием класса, описанного в container'e (по переменной и/или по филтру)
        private void Aggregate(FieldsContainer container, AggrInfo aggrInfo, ICompilationContext context)
        {
            var il = context.Il;
            var aggrField = aggrInfo.Field;

            if (aggrField == null)
                return;

            // Filter names are looked up by dictionary index, so an unregistered name throws
            // KeyNotFoundException while the IL is being generated.
            var filterMethods = container.FilterFunctionNames.Select(x => FilterFunctionNameToMethodInfo[x]).ToList();

            // The condition block leaves a single bool on the stack: either the filters alone, or
            // the filters AND-ed with the non-null check.
            CompilerHelper.EmitIfThen(il, _il =>
            {
                CompilerHelper.EmitMethodAnds(_il, filterMethods);

                // Аггрегация по значению фильтра и значению переменной
                // Если - нет, то "по фильтру"
                if (!Tokenizer.IsElementByPath(container.VarPath))
                {
                    // When the path does not point to an element, aggregation also requires the
                    // mix variable to have been set, so rows that never passed the filter are
                    // skipped.
                    _il.Ldarg(0);
                    _il.Ldfld(container.CurrentFieldInfo);
                    CompilerHelper.IsNotNull(_il, container.CurrentFieldInfo.FieldType);
                    _il.And();
                }
            }, _il => AggrFuncFactory.Get(aggrInfo.AggrFunc).Emit(_il, container, aggrInfo));
        }
    }
}
