/*
 * Base of all variable descriptions, which identifies a variable by Name.
 */
namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal interface IVariableInfo
    {
        string Name { get; }
    }
}
