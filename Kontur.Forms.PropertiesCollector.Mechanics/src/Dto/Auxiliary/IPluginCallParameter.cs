/*
 * Describes one plugin call parameter: its CLR type, its out flag and its out name.
 */
using System;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal interface IPluginCallParameter
    {
        Type ClrType { get; }
        bool IsOut { get; }
        string OutName { get; }
    }
}
