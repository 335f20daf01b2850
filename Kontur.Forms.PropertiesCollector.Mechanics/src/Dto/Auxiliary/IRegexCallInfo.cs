/*
 * A named call that carries a regular expression pattern.
 */
namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal interface IRegexCallInfo : ICallInfo
    {
        string Pattern { get; }
    }
}
