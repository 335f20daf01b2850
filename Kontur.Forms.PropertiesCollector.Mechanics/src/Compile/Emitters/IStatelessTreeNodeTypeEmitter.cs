/*
 * Emits a tree node type for one CompileTreeNode on top of an emitted context type and visited
 * tree node type. The forcedExecute flag and the namespace prefix are passed to the emission.
 */
using System;
using System.Reflection.Emit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Dto;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters
{
    internal interface IStatelessTreeNodeTypeEmitter
    {
        Type Emit(ModuleBuilder module, ContextTypeInfo contextTypeInfo, Type visitedTreeNodeType, CompileTreeNode compileTreeNode, bool forcedExecute,
            string namespacePrefix);
    }
}
