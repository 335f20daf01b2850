/*
 * Emits into a module a bundle type built on a previously emitted mega startup type.
 */
using System;
using System.Reflection.Emit;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters
{
    internal interface IXmlPropertiesCollectorBundleEmitter
    {
        Type Emit(ModuleBuilder module, Type megaStartupType);
    }
}
