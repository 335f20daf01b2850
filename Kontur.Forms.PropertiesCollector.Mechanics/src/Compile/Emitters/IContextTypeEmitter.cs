/*
 * Defines in a ModuleBuilder a context type for a property set, given the visited tree node type
 * and a namespace prefix, and returns its ContextTypeInfo.
 */
using System;
using System.Reflection.Emit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Dto;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters
{
    internal interface IContextTypeEmitter
    {
        ContextTypeInfo Emit(ModuleBuilder module, IPropertySet propertySet, 
            Type visitedTreeNodeType, string namespacePrefix);
    }
}
