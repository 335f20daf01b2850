/*
 * Turns a match string into a PathContainer.
 */
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers
{
    internal interface IAntlrProcessor
    {
        PathContainer Process(string match);
    }
}
