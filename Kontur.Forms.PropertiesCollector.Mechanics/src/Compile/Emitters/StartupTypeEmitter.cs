/*
 * Emits a public type "<namespacePrefix>.Startup" whose static Start builds the tree node for a
 * scenario name. The scenario argument is dispatched over the scenario names of the compilation
 * results, and each branch constructs and returns a TreeNode for that result's root type.
 * Scenarios that match no branch fall back to the result whose scenario is "default".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
using GrEmit;
using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.PropertiesCollector.Common;
using Kontur.Forms.PropertiesCollector.Common.Interoperability;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters
{
    internal class StartupTypeEmitter : IStartupTypeEmitter
    {
        public Type Emit(ModuleBuilder module, List<InternalCompilationResult> compilationResults, string namespacePrefix)
        {
            var startupType = module.DefineType(namespacePrefix + ".Startup", global::System.Reflection.TypeAttributes.Public);

            var funcArgTypes = new[] { typeof(IPluginInstanceProvider), typeof(GlobalContainer), typeof(string) };
            var startupMethod = startupType.DefineMethod("Start", global::System.Reflection.MethodAttributes.Static | global::System.Reflection.MethodAttributes.FamANDAssem | global::System.Reflection.MethodAttributes.Family, typeof(ITreeNode), funcArgTypes);
            using (var il = new GroboIL(startupMethod))
            {
                il.Ldarg(2); // scenario

                // Names keep list order, so idx in the branch callback indexes the matching
                // compilationResults entry.
                var scenarioNames = compilationResults.Select(result => result.Scenario).ToArray();

                il.EmitIfs(scenarioNames, (_il, idx, _) =>
                    {
                        // The root type's base type must be generic with exactly one argument, the
                        // context type; Single throws otherwise.
                        var context = compilationResults[idx].RootType.BaseType.GetGenericArguments().Single();

                        EmitTreeNodeConstruction(_il, context, compilationResults[idx].RootType);
                        _il.Ret();
                    });

                // Emission throws unless exactly one result has the scenario "default".
                var defaultRootType = compilationResults.Single(result => result.Scenario == "default").RootType;
                var defaultContext = defaultRootType.BaseType.GetGenericArguments().Single();
                EmitTreeNodeConstruction(il, defaultContext, defaultRootType);
                il.Ret();
            }
            return startupType.CreateType();
        }

        private void EmitTreeNodeConstruction(GroboIL il, Type contextType, Type rootType)
        {
            // Constructs the context from the provider and global container and leaves it on the
            // stack. It then constructs the root, passing null for its StatelessTreeNode argument.
            // Finally it creates TreeNode<context>, which consumes both objects.
            il.Ldarg(0);
            il.Ldarg(1);
            il.SafeNewobj(contextType.GetConstructor(new[] { typeof(IPluginInstanceProvider), typeof(GlobalContainer) }));
            il.Ldnull();
            il.SafeNewobj(rootType.GetConstructor(new[] { typeof(StatelessTreeNode<>).MakeGenericType(new[] { contextType }) }));
            il.SafeNewobj(typeof(TreeNode<>).MakeGenericType(new[] { contextType }).GetConstructor(new[] { contextType, rootType }));
        }
    }
}
