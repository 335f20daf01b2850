/*
 * Describes a call to a method of a named plugin, along with its parameter descriptions.
 */
namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal interface IPluginCallInfo : ICallInfo
    {
        IPluginCallParameter[] PluginCallParameters { get; }
        string Plugin { get; }
        string Method { get; }
    }
}
