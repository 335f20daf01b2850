/*
 * Kinds of operation node. They cover arithmetic, string functions, comparisons, logic, variable
 * and global access, and calls to functions, plugins, regexes and external code, as well as JSON
 * handling and casts. IOperationCompiler reports one of these to state which kind it compiles.
 */
namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal enum OperationType
    {
        Sum,
        Minus,
        Multiply,
        Const,
        Substring,
        Length,
        Choose,
        Ge,
        Gt,
        Eq,
        NEq,
        Lt,
        Le,
        And,
        Or,
        Exists,
        Var,
        Pad,
        Format,
        Call,
        Global,
        Ticks,
        ClassifyProperty,
        Not,
        Trim,
        Replace,
        Round,
        Any,
        Coalesce,
        Cast,
        JsonObject,
        Get,
        Plugin,
        ExternalCall,
        Regex,
        Digits,  
        CalculateErrors,
        JsonDeserialize,
        Static,
        JsonEnumerable
    }
}
