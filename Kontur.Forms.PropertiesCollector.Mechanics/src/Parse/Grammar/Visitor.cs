using System;
using System.Collections.Generic;
using System.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations.OperationResult;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.Interoperability;
using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar
{
    /// <summary>
    /// Turns parsed path tokens into a PathContainer with per-prefix filters, the variables they
    /// read and the generated helper functions.
    /// </summary>
    internal class Visitor : IVisitor
    {
        public PathContainer Visit(PathResult pathResult)
        {
            var curContext = "";
            var curOriginalContext = "";
            var tokenInfos = new List<TokenInfo>();
            var rawVariableInfos = new Dictionary<string, IRawVariableInfo>();
            var functionCallInfos = new List<IFunctionInfo>();

            // Каждому токену создадим объект информации для дальнейшей сборки
            foreach (var token in pathResult.Tokens)
            {
                // The context grows as each segment is added, so a filter is compiled against the
                // path up to and including its own token, e.g. "/a/b" for the b filter.
                curContext += $"/{token.Name}";

                curOriginalContext += $"/{token.Name}";

                // Filters are compiled here; rawVariableInfos and functionCallInfos are filled as
                // a side effect and returned with the container.
                var filterInfo = token.Filter == null
                    ? null
                    : new FilterInfo
                    (
                        ExpressionToOperation(token.Filter.Expression, ValueType.Bool, curContext, rawVariableInfos, functionCallInfos),
                        token.Filter.OriginalExpression
                    );

                // Токен Token: Name[Expression]{List}
                // Expression = filter
                // List = collation
                var tokenInfo = new TokenInfo
                    (
                        token.Name,
                        filterInfo
                    );

                tokenInfos.Add(tokenInfo);
            }

            var pathInfo = new PathInfo(tokenInfos);

            var filters = GetFilters(pathInfo);

            // Only the dictionary values are returned; the keys served to avoid registering the
            // same variable twice.
            return new PathContainer(curOriginalContext, filters, rawVariableInfos.Values.ToList(), functionCallInfos);
        }

        private Dictionary<string, FilterInfo> GetFilters(PathInfo pathInfo)
        {
            var curPath = "";
            var filters = new Dictionary<string, FilterInfo>();

            // Проитерируем пути, сложим их в словарь
            foreach (var token in pathInfo.Tokens)
            {
                curPath += $"/{token.TokenName}";

                if (token.FilterInfo != null)
                {
                    // Keys are path prefixes such as "/a/b"; a repeated identical prefix with a
                    // filter throws on Add.
                    filters.Add(curPath, token.FilterInfo);
                }
            }

            return filters;
        }        

        /// <summary>
        /// Dispatches on node kind; type is the value type expected from a terminal, taken from the
        /// enclosing comparison.
        /// </summary>
        private IOperation ExpressionToOperation(
            IExpressionResult expressionResult,
            ValueType type,
            string context,
            Dictionary<string, IRawVariableInfo> rawVariableInfos,
            List<IFunctionInfo> functionCallInfos)
        {
            var expressionNode = expressionResult as ExpressionResult;
            if (expressionResult is TerminalExpressionResult terminalExpression) // узел в дереве разбора - терминал
            {
                return ExpressionToOperation(terminalExpression, type, context, rawVariableInfos);
            }
            if (expressionNode != null) // узел в дереве разбора - не терминал - требуется сгенерировать новую функцию (чтобы получить возможность делать оптимизации внешних запросов)
            {
                return ExpressionToOperation(expressionNode, context, rawVariableInfos, functionCallInfos);
            }

            throw new NotSupportedException();
        }

        private IOperation ExpressionToOperation(
            TerminalExpressionResult terminalExpression,
            ValueType type,
            string context,
            Dictionary<string, IRawVariableInfo> rawVariableInfos)
        {
            var value = terminalExpression.Name;

            var expressionType = GetType(terminalExpression);

            switch (expressionType)
            {
                case ValueType.String:
                    // Every single quote is removed, including any within the text, not just the
                    // surrounding pair.
                    return new ConstOperation(new OperationResult { stringValue = value.Replace("'", "") }, ValueType.String);
                case ValueType.Decimal:
                    // The parse result is ignored; GetType already classified this as Decimal, so
                    // the parse is expected to succeed.
                    DecimalParser.TryParseDecimal(value, out var valueDecimal);
                    return new ConstOperation(new OperationResult { decimalValue = valueDecimal }, ValueType.Decimal);
                // Это случай компилирования фильтра (т.е. %a)
                case ValueType.Variable:
                    // Removes the leading % that marked the name as a variable.
                    var varName = terminalExpression.Name.Substring(1);

                    return new VarOperation(varName, type, "", null);

                // Сюда попадают только переменные под фильтром
                case ValueType.Var:
                case ValueType.PrivateSet:
                    // Здесь произвольная последовательность символов (должна начинаться с /), знак звездочка
                    var rawPath = context + "/*/";

                    // Это просто оригинальное имя (с параметром фильтра все равно нельзя что-то поменять т.к. он является частью пути)
                    var variableName = rawPath + terminalExpression.Name;

                    // Это PrivateSet, он должен модифицировать множество под фильтром, нужна его оригинальная коллекция для применения
                    var resolvedName = expressionType == ValueType.PrivateSet ? "List_" + variableName : variableName;


                    // Берем контекст пути до конкретного ребенка и фильтра включительно
                    var originalCollectionPath = expressionType == ValueType.PrivateSet ? context + "/*" : string.Empty;
                    // A PrivateSet reads through "List_" and carries the collection path so the
                    // comparison can be applied over each element of that set.
                    var collationInfo = expressionType == ValueType.PrivateSet ? "list" : null;

                    // Далее в пути может находиться private-set, в этом случае это выражение под фильтром - PrivateSet. Останется только положить modification в оригинальное множество
                    var setType = expressionType == ValueType.PrivateSet ? ValueType.PrivateSet : type;
                    // Several comparisons on the same path share one variable entry; only the
                    // first registers it.
                    if (!rawVariableInfos.ContainsKey(resolvedName))
                    {
                        // При обнаружении путей под фильтром тут есть самое главное поле - IsUnderFilter, оно мне сказало, что путь не простой
                        rawVariableInfos.Add(resolvedName, new RawVariableInfo(resolvedName, variableName, new Dictionary<string, FilterInfo>(), isUnderFilter: true,
                            collationPairs: collationInfo == null ? new List<(string type, string collationPath)>() : new List<(string type, string collationPath)> { ("list", originalCollectionPath) }, path: rawPath));
                    }
                    // Хардкодом положу имя в оптимизированный путь
                    return new VarOperation(resolvedName, setType, originalCollectionPath, collationInfo);

                default:
                    throw new NotSupportedException($"Не поддерживается тип {expressionType} в фильтрах");
            }
        }

        /// <summary>
        /// Both operands are compiled with the type inferred for the whole node, so a path compared
        /// with a number is read as a number.
        /// </summary>
        private IOperation ExpressionToOperation(
            ExpressionResult expression,
            string context,
            Dictionary<string, IRawVariableInfo> rawVariableInfos,
            List<IFunctionInfo> functionCallInfos)
        {
            var absoluteType = GetType(expression);

            // Only the first two operands are used; a node needs at least two.
            var left = ExpressionToOperation(expression.Operands[0], absoluteType, context, rawVariableInfos, functionCallInfos);
            var right = ExpressionToOperation(expression.Operands[1], absoluteType, context, rawVariableInfos, functionCallInfos);

            // A comparison whose left side is a set cannot compare directly, so it is wrapped in a
            // generated function applied to each element and joined by Any.
            if (expression.OperationType.IsCompare() &&
                left is VarOperation leftVar &&
                leftVar.Type == ValueType.PrivateSet)
            {
                // A GUID keeps each generated function name unique within the container.
                var funcName = $"Func_name_{Guid.NewGuid()}";
                var leftRes = new VarOperation(FunctionParameter.ServiceParamName, absoluteType, "", null);
                // В лямбду получаем подассоциации (сделано в прошлом методе), применяем к нему операцию и возвращаем результат
                var result = ResultOperation(expression.OperationType, leftRes, right);
                var newLambda = new FunctionInfo(funcName, new IFunctionParameter[] { new FunctionParameter(FunctionParameter.ServiceParamName, absoluteType) }, result);

                functionCallInfos.Add(newLambda);

                // The call passes the service parameter itself, and AnyOperation binds it to the
                // elements of leftVar.
                return new AnyOperation(new CallOperation(funcName, new List<IOperation> { leftRes }), leftVar);
            }

            return ResultOperation(expression.OperationType, left, right);
        }

        private static IOperation ResultOperation(Dto.Operations.OperationType operation, IOperation operation1, IOperation operation2)
        {
            switch (operation)
            {
                case Dto.Operations.OperationType.And:
                    return new AndOperation(new List<IOperation> { operation1, operation2 });
                case Dto.Operations.OperationType.Or:
                    return new OrOperation(new List<IOperation> { operation1, operation2 });
                case Dto.Operations.OperationType.Eq:
                    return new EqOperation(operation1, operation2);
                case Dto.Operations.OperationType.Le:
                    return new LeOperation(operation1, operation2);
                case Dto.Operations.OperationType.Lt:
                    return new LtOperation(operation1, operation2);
                case Dto.Operations.OperationType.Ge:
                    return new GeOperation(operation1, operation2);
                case Dto.Operations.OperationType.Gt:
                    return new GtOperation(operation1, operation2);
                case Dto.Operations.OperationType.NEq:
                    // No dedicated not-equal operation is used; it is built as the negation of
                    // equality.
                    return new NotOperation(new EqOperation(operation1, operation2));
                default:
                    throw new NotSupportedException();
            }
        }

        private ValueType GetType(IExpressionResult expressionResult)
        {
            var expressionNode = expressionResult as ExpressionResult;
            if (expressionResult is TerminalExpressionResult terminalExpression) // терминал
            {
                return GetType(terminalExpression);
            }
            if (expressionNode != null) // промежуточная вершина - ищем результат
            {
                return GetType(expressionNode);
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Logic nodes are always Bool; for comparisons the operand types decide the type used to
        /// read both sides.
        /// </summary>
        private ValueType GetType(ExpressionResult expressionResult)
        {
            if (expressionResult.OperationType.IsLogic()) return ValueType.Bool;

            var type1 = GetType(expressionResult.Operands[0]);
            var type2 = GetType(expressionResult.Operands[1]);

            // Private set должен выдать тип прямо наверх корня фильтра, чтобы модицифаторы всё сделали правильно
            if (type1 == ValueType.PrivateSet) { return type2; }

            // Если попадается 2 общих переменных - возвращаем строку, которая работает для сигнатур
            if (UnableToDetermineType(type1, type2))
            {
                // Two untyped operands, or two different concrete types, fall back to String.
                return ValueType.String;
            }

            // Под фильтрами только number или string, тут можно было не мудрить, но вообще так более читаемо
            return type1 == ValueType.Var || type1 == ValueType.Variable ? type2 : type1;
        }

        private static bool UnableToDetermineType(ValueType type1, ValueType type2)
        {
            var checkBoth = new[] { ValueType.Var, ValueType.Variable };
            // True when both are Var/Variable, or when neither is and they differ; e.g. Var with
            // Decimal gives false, so Decimal is used.
            return (checkBoth.Contains(type1) && checkBoth.Contains(type2)) || (!checkBoth.Contains(type1) && !checkBoth.Contains(type2) && (type1 != type2));
        }

        private ValueType GetType(TerminalExpressionResult terminalExpression)
        {
            var name = terminalExpression.Name;
            // Order matters: prefixes are checked before the decimal parse, so '5' is a string and
            // %5 is a variable.
            if (name.StartsWith("%")) return ValueType.Variable;
            if (name.StartsWith("'")) return ValueType.String;
            if (DecimalParser.TryParseDecimal(name, out _)) return ValueType.Decimal;

            // Если символ *, значит путь содержит звездочку, нужна обработка как для private-set в фильтре
            return name.Contains("*") ? ValueType.PrivateSet : ValueType.Var;
        }
    }
}
