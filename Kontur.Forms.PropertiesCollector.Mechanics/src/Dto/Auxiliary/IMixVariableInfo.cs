/*
 * Combines raw and calculated variable information and adds a declared ValueType.
 */
namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal interface IMixVariableInfo : IRawVariableInfo, IVariableInfo, ICalculatedVariableInfo
    {
        ValueType Type { get; }
    }
}
