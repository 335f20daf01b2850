/*
 * Common base for named call descriptions: plugin, regex and function calls.
 */
namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal interface ICallInfo
    {
        string Name { get; }
    }
}
