/*
 * Turns a property set into runnable code by emitting types into a dynamic module. The set is
 * split by scenario, and for each scenario the code emits a visited-node flags type, a context
 * type and one node type for each node of the tree built from the used paths. A startup type is
 * then emitted over all scenarios, and its static Start method is returned as the
 * GetResult<ITreeNode> delegate that callers use to get a tree node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Kontur.Forms.PropertiesCollector.Common;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Aggr;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar.Path;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile
{
    /// <summary>
    /// Compiles a property set into dynamic types: per scenario a context, its visited-node flags
    /// and one stateless node type per read path node; a Startup type picks the scenario.
    /// </summary>
    internal class Compiler : ICompiler
    {
        private readonly IPathTokenizer tokenizer;
        private readonly IContextTypeEmitter contextTypeEmitter;
        private readonly IVisitedTreeNodeTypeEmitter visitedTreeNodeTypeEmitter;
        private readonly IStatelessTreeNodeTypeEmitter statelessTreeNodeTypeEmitter;
        private readonly IStartupTypeEmitter startupTypeEmitter;
        private readonly ICompileTreeBuilder compileTreeBuilder;

        /// <summary>
        /// The emitters that read paths and the tree builder share the given tokenizer, so a path
        /// splits the same way for the flags, the context and the tree.
        /// </summary>
        private Compiler(IPathTokenizer tokenizer)
        {
            this.tokenizer = tokenizer;
            contextTypeEmitter = new ContextTypeEmitter(new OperationCompilerFactory(), new AggrFuncFactory(), tokenizer);
            visitedTreeNodeTypeEmitter = new VisitedTreeNodeTypeEmitter(tokenizer);
            statelessTreeNodeTypeEmitter = new StatelessTreeNodeTypeEmitter();
            startupTypeEmitter = new StartupTypeEmitter();
            compileTreeBuilder = new CompileTreeBuilder(tokenizer);
        }

        public static Compiler Create() => CreateWithTokenizer(new SlashPathTokenizer());

        public static Compiler CreateWithTokenizer(IPathTokenizer tokenizer) => new Compiler(tokenizer);

        public GetResult<ITreeNode> Compile(string id, IPropertySet propertySet, CompilerSettings settings)
        {
            // The id goes into the assembly name, so each call makes its own dynamic assembly.
            // With Run access that assembly can be run but not saved.
            var assemblyName = new AssemblyName("Kontur.Forms.PropertiesCollector.Compiled_" + id);
            var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Run);
            var module = assembly.DefineDynamicModule(assemblyName.Name);
            return Compile(module, propertySet, settings);
        }

        public GetResult<ITreeNode> Compile(ModuleBuilder module, IPropertySet propertySet, CompilerSettings settings)
        {
            // The number of types already in the module gives a fresh namespace prefix, so several
            // sets compiled into one module keep their type names apart. A module holding 12 types
            // gives "Flash_12".
            var namespacePrefix = "Flash_" + module.GetTypes().Length;
            // Scenarios are numbered in split order, which gives namespaces such as
            // Flash_12.Scenario0 and Flash_12.Scenario1.
            var compilationResults = propertySet
                .SplitByScenarios()
                .Select((x, i) => new InternalCompilationResult(x.scenario, EmitScenario(module, x.propertySet, namespacePrefix + ".Scenario" + i)))
                .ToList();
            var startupType = startupTypeEmitter.Emit(module, compilationResults, namespacePrefix);
            // NonPublic is included so that Start is found whether or not it is emitted public.
            var start = startupType.GetMethod("Start", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return (GetResult<ITreeNode>)Delegate.CreateDelegate(typeof(GetResult<ITreeNode>), start);
        }

        /// <summary>
        /// Returns the root node type; node types are emitted children first, as each parent holds
        /// fields of its children's types.
        /// </summary>
        private Type EmitScenario(ModuleBuilder module, IPropertySet propertySet, string namespacePrefix)
        {
            // Listed once, because the same paths feed both the flags type and the tree builder.
            var usedPaths = propertySet.GetUsedPaths().ToList();
            var visitedTreeNodeType = visitedTreeNodeTypeEmitter.Emit(module, usedPaths, namespacePrefix);
            // The context type is built over the flags type, so the flags type has to exist first.
            var contextTypeInfo = contextTypeEmitter.Emit(module, propertySet, visitedTreeNodeType, namespacePrefix);
            var root = compileTreeBuilder.Build(usedPaths);
            // EmitNode sets StatelessNodeType on every node, and the return below reads the root's
            // value, so this call has to come first.
            EmitNode(module, contextTypeInfo, visitedTreeNodeType, root, namespacePrefix);
            return root.StatelessNodeType;
        }

        private void EmitNode(ModuleBuilder module, Emitters.Dto.ContextTypeInfo contextTypeInfo, Type visitedTreeNodeType, CompileTreeNode node, string namespacePrefix)
        {
            foreach (var child in node.Children.Values)
                EmitNode(module, contextTypeInfo, visitedTreeNodeType, child, namespacePrefix);
            node.StatelessNodeType = statelessTreeNodeTypeEmitter.Emit(module, contextTypeInfo, visitedTreeNodeType, node, false, namespacePrefix);
        }
    }
}
