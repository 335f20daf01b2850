/*
 * Generates, at run time with Reflection.Emit and GroboIL, one subclass of StatelessTreeNode<T>
 * for a CompileTreeNode, where T is the compiled context type. Emit defines the type and a public
 * field for each child node, then emits overrides that work on the context passed as argument:
 * copying attribute and inner-text values into null context fields, setting visited flags,
 * checking children's flags, calling the context's Execute method, and calling the per-prefix
 * count, cooldown, clear and force-calculate methods of multiple nodes. The emitted fields hold
 * only child nodes; values gathered during a run are written into the context and its
 * visitedTreeNode object. Several overrides are emitted only when the node or the context metadata
 * calls for them; otherwise the base class implementation stays in effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.PropertiesCollector.Common;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Dto;
using GrEmit;
using GrEmit.Utils;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters
{
	internal class StatelessTreeNodeTypeEmitter : IStatelessTreeNodeTypeEmitter
	{
		/// <summary>
		/// Builds and finalizes the node type in one pass: child fields come first because the
		/// constructor and GetChild read them, and CreateType runs last, after every method and
		/// override is defined.
		/// </summary>
		public Type Emit(ModuleBuilder module, ContextTypeInfo contextTypeInfo, Type visitedTreeNodeType, CompileTreeNode compileTreeNode, bool forcedExecute, string namespacePrefix)
		{
			var contextType = contextTypeInfo.Type;
			// The name is the prefix plus "Root", or the full name with dots turned to
			// underscores, e.g. prefix "P" and "Doc.Item.Name" give "P.Doc_Item_Name"; DefineType
			// rejects a name already used in the module, so two nodes must not map to the same
			// name.
			var typeName = namespacePrefix + "." + (compileTreeNode.IsRoot ? "Root" : compileTreeNode.FullName.Replace(".", "_"));
			var parentType = typeof(StatelessTreeNode<>).MakeGenericType(contextType);
			var typeBuilder = module.DefineType(typeName, TypeAttributes.Public, parentType);

			var childFieldInfos = BuildChildFields(compileTreeNode, typeBuilder);
			BuildCtor(typeBuilder, parentType, childFieldInfos.Values.ToArray(), contextType);
			BuildGetChild(typeBuilder, childFieldInfos, parentType, contextType, forcedExecute);
			BuildIncStartCount(compileTreeNode, contextTypeInfo, typeBuilder, parentType);
			BuildFillExists(compileTreeNode, contextType, parentType, typeBuilder);
			BuildSetAttributes(compileTreeNode, typeBuilder, parentType, contextType, visitedTreeNodeType);
			BuildCheckAllChildrenVisited(typeBuilder, contextType, compileTreeNode, visitedTreeNodeType);
			BuildCalculateProperties(contextType, typeBuilder, parentType, compileTreeNode.ExecutionMarker);
			BuildCalculateMultipleElements(compileTreeNode, contextTypeInfo, typeBuilder, parentType);
			BuildSetInnerText(compileTreeNode, typeBuilder, parentType, contextType);
			BuildForceCalculateProperties(compileTreeNode, contextTypeInfo, typeBuilder, parentType);

			return typeBuilder.CreateType();
		}

		private void BuildIncStartCount(CompileTreeNode node, ContextTypeInfo contextTypeInfo, TypeBuilder typeBuilder, Type parent)
		{
			// SingleOrDefault throws if more than one context method info has this node's prefix;
			// with none, or with no count-start method, no override is emitted.
			var contextMethodInfo = contextTypeInfo.ContextMethodInfos.SingleOrDefault(x => x.Prefix == node.FullName);
			if (contextMethodInfo == null)
				return;
			var incStartCountMethodInfo = contextMethodInfo.CountIncStartMethod;
			if (incStartCountMethodInfo == null)
				return;
			var contextType = contextTypeInfo.Type;
			var parameterTypes = new[] { contextType };
			var methodBuilder = typeBuilder.DefineMethod("IncStartCount", MethodAttributes.Virtual | MethodAttributes.Family | MethodAttributes.FamANDAssem, typeof(void), parameterTypes);
			methodBuilder.DefineParameter(1, ParameterAttributes.In, "context");
			using (var il = new GroboIL(methodBuilder))
			{
				// Only the context is pushed, so the called method gets it as receiver or sole
				// argument and must leave nothing on the stack before Ret.
				il.Ldarg(1);
				il.SafeCall(incStartCountMethodInfo);
				il.Ret();
			}
			// The base type must declare a non-public instance IncStartCount; a null lookup result
			// makes DefineMethodOverride throw.
			typeBuilder.DefineMethodOverride(methodBuilder, parent.GetMethod(methodBuilder.Name, BindingFlags.NonPublic | BindingFlags.Instance));
		}

		private void BuildFillExists(CompileTreeNode compileTreeNode, Type contextType, Type parent, TypeBuilder typeBuilder)
		{
			// A null ExistsPath and a path naming no public field on the context both skip the
			// override.
			if (compileTreeNode.ExistsPath == null)
				return;
			var existsField = contextType.GetField(compileTreeNode.ExistsPath);
			if (existsField == null)
				return;
			var parameterTypes = new[] { contextType };
			var methodBuilder = typeBuilder.DefineMethod("FillExists", MethodAttributes.Virtual | MethodAttributes.Family | MethodAttributes.FamANDAssem, typeof(void), parameterTypes);
			methodBuilder.DefineParameter(1, ParameterAttributes.In, "context");
			using (var il = new GroboIL(methodBuilder))
			{
				// Stores the constant string "exists" into the named context field, so that
				// field's type must accept a string.
				il.Ldarg(1);
				il.Ldstr("exists");
				il.Stfld(existsField);
				il.Ret();
			}
			typeBuilder.DefineMethodOverride(methodBuilder, parent.GetMethod(methodBuilder.Name, BindingFlags.NonPublic | BindingFlags.Instance));
		}

		private void BuildCalculateMultipleElements(CompileTreeNode node, ContextTypeInfo contextTypeInfo, TypeBuilder typeBuilder, Type parent)
		{
			if (!node.IsMultiple)
				return;
			var contextMethodInfo = contextTypeInfo.ContextMethodInfos.SingleOrDefault(x => x.Prefix == node.FullName);
			if (contextMethodInfo == null)
				return;
			var contextType = contextTypeInfo.Type;
			var parameterTypes = new[] { contextType };
			var methodBuilder = typeBuilder.DefineMethod("CalculateMultipleElements", MethodAttributes.Virtual | MethodAttributes.Family | MethodAttributes.FamANDAssem, typeof(void), parameterTypes);
			methodBuilder.DefineParameter(1, ParameterAttributes.In, "context");
			using (var il = new GroboIL(methodBuilder))
			{
				// Fixed call order on the context: count-and-aggregate first, then end-cooldown
				// only when defined, then clear last; CountAndAggregateMethod and ClearMethod are
				// used without a null check, so both must be set for a multiple node.
				il.Ldarg(1);
				il.SafeCall(contextMethodInfo.CountAndAggregateMethod);
				if (contextMethodInfo.EndCooldownMethod != null)
				{
					il.Ldarg(1);
					il.SafeCall(contextMethodInfo.EndCooldownMethod);
				}
				il.Ldarg(1);
				il.SafeCall(contextMethodInfo.ClearMethod);
				il.Ret();
			}
			typeBuilder.DefineMethodOverride(methodBuilder, parent.GetMethod(methodBuilder.Name, BindingFlags.NonPublic | BindingFlags.Instance));
		}

		private void BuildCheckAllChildrenVisited(TypeBuilder typeBuilder, Type contextType, CompileTreeNode compileTreeNode, Type visitedTreeNodeType)
		{
			var methodParameters = new[] { contextType };
			var methodBuilder = typeBuilder.DefineMethod("CheckAllChildrenVisited", MethodAttributes.Virtual | MethodAttributes.Family | MethodAttributes.FamANDAssem, typeof(bool), methodParameters);
			methodBuilder.DefineParameter(1, ParameterAttributes.In, "context");

			var statelessTreeNodeType = typeof(StatelessTreeNode<>).MakeGenericType(contextType);

			using (var il = new GroboIL(methodBuilder))
			{
				// Returns true only when each child's flag in context.visitedTreeNode is set, with
				// one Brfalse per child to a shared false exit; a node with no children returns
				// true. For children A and B with only A set, A's check falls through and B's
				// branches to returnFalse.
				var returnFalse = il.DefineLabel("returnFalse");
				foreach (var childNamePair in compileTreeNode.Children)
				{
					// The flag is the field named by the child's full name, the same field
					// SetAttributes sets for non-root, non-multiple nodes.
					var visitedTreeNodeField = visitedTreeNodeType.GetField(childNamePair.Value.FullName);
					il.Ldarg(1);
					il.Ldfld(contextType.GetField("visitedTreeNode"));
					il.Ldfld(visitedTreeNodeField);
					il.Brfalse(returnFalse);
				}
				il.Ldc_I4(1);
				il.Ret();
				il.MarkLabel(returnFalse);
				il.Ldc_I4(0);
				il.Ret();
			}

			typeBuilder.DefineMethodOverride(methodBuilder, statelessTreeNodeType.GetMethod(methodBuilder.Name, BindingFlags.NonPublic | BindingFlags.Instance));
		}

		private void BuildCalculateProperties(Type contextType, TypeBuilder typeBuilder, Type parent, bool executionMarker)
		{
			var methodParameters = new[] { contextType };
			var methodBuilder = typeBuilder.DefineMethod("CalculateProperties", MethodAttributes.Virtual | MethodAttributes.Family | MethodAttributes.FamANDAssem, typeof(void), methodParameters);
			methodBuilder.DefineParameter(1, ParameterAttributes.In, "context");

			using (var il = new GroboIL(methodBuilder))
			{
				// With the execution marker set, Execute runs unconditionally; otherwise it runs
				// only when the base CheckChildrenOfAncestorsVisited returns true for this
				// context, the same guard EmitExecutionCall emits.
				if (executionMarker)
				{
					il.Ldarg(1);
					// GetMethod by name alone requires the context type to have exactly one public
					// method called Execute.
					il.SafeCall(contextType.GetMethod("Execute"));
				}
				else
				{
					il.EmitIfThen(
						_il =>
						{
							_il.Ldarg(0);
							_il.Ldarg(1);
							_il.SafeCall(typeof(StatelessTreeNode<>).MakeGenericType(contextType).GetMethod("CheckChildrenOfAncestorsVisited", BindingFlags.Instance | BindingFlags.NonPublic));
						},
						_il =>
						{
							_il.Ldarg(1);
							_il.SafeCall(contextType.GetMethod("Execute"));
						});
				}

				il.Ret();
			}

			typeBuilder.DefineMethodOverride(methodBuilder, parent.GetMethod(methodBuilder.Name, BindingFlags.NonPublic | BindingFlags.Instance));
		}

		private void BuildSetAttributes(CompileTreeNode node, TypeBuilder typeBuilder, Type parent, Type contextType, Type visitedTreeNodeType)
		{
			var methodParameters = new[] { contextType, typeof(List<IAttribute>) };
			var methodBuilder = typeBuilder.DefineMethod("SetAttributes", MethodAttributes.Virtual | MethodAttributes.Family | MethodAttributes.FamANDAssem, typeof(void), methodParameters);

			methodBuilder.DefineParameter(1, ParameterAttributes.In, "context");
			methodBuilder.DefineParameter(2, ParameterAttributes.In, "attributes");
			using (var il = new GroboIL(methodBuilder))
			{
				// Walks the attribute list from last to first: count starts at the list size, each
				// pass reads index count - 1, and the loop stops when count reaches zero, so an
				// empty list goes straight to endIterate.
				var count = il.DeclareLocal(typeof(int), "count");
				il.Ldarg(2);
				il.SafeCall(typeof(List<IAttribute>).GetProperty("Count").GetGetMethod());
				il.Stloc(count);
				var startIterate = il.DefineLabel("startIterate");
				var endIterate = il.DefineLabel("endIterate");
				il.MarkLabel(startIterate);
				il.Ldloc(count);
				il.Brfalse(endIterate);

				il.Ldarg(2);
				il.Ldloc(count);
				il.Ldc_I4(1);
				il.Sub();
				il.SafeCall(HackHelpers.GetMethodDefinition<List<IAttribute>>(x => x[0]));
				// Dup keeps the element on the stack for the Name call while the copy stored in
				// attr is used later to read Value.
				il.Dup();
				var attr = il.DeclareLocal(typeof(IAttribute), "attr");
				il.Stloc(attr);
				il.SafeCall(typeof(IAttribute).GetProperty("Name").GetGetMethod());
				// Groups AttributePaths, where Item1 is a context field name and Item2 an
				// attribute name, into attribute name to field names, so one attribute can fill
				// several fields; this runs once at emit time, not on each loop pass.
				var attrNameToFieldNames = node.AttributePaths
					.GroupBy(x => x.Item2)
					.ToDictionary(x => x.Key, x => x.Select(y => y.Item1).ToList());
				il.EmitIfs(attrNameToFieldNames.Keys.ToArray(), (_il, a, value) => {
					foreach (var fieldName in attrNameToFieldNames[value])
					{
						var field = contextType.GetField(fieldName);
						// A field is written only while it is still null, so the first value
						// stored wins; because the list is walked backwards, for attributes
						// [a="1", a="2"] the field gets "2" and the later pass for "1" is skipped.
						_il.EmitIfThen(
							__il =>
							{
								__il.Ldarg(1);
								__il.Ldfld(field);
								__il.IsNull(field.FieldType);
							},
							_ =>
							{
								_il.Ldarg(1);
								_il.Ldloc(attr);
								_il.SafeCall(typeof(IAttribute).GetProperty("Value")?.GetGetMethod());
								_il.Stfld(field);
							});
					}
				});
				il.Ldloc(count);
				il.Ldc_I4(1);
				il.Sub();
				il.Stloc(count);
				il.Br(startIterate);
				il.MarkLabel(endIterate);
				// Root and multiple nodes never set their own flag here; any other node sets the
				// flag named by its full name to 1 after its attributes are copied.
				if (!node.IsRoot && !node.IsMultiple)
				{
					il.Ldarg(1);
					il.Ldfld(contextType.GetField("visitedTreeNode"));
					il.Ldc_I4(1);
					il.Stfld(visitedTreeNodeType.GetField(node.FullName));
				}
				// Only a leaf without inner-text paths tries execution here; a leaf with inner
				// text waits for SetInnerText, and a node with children gets no execution attempt
				// from this method.
				if (!node.Children.Any() && node.InnerTextPaths.Count == 0)
					EmitExecutionCall(contextType, il);
				il.Ret();
			}

			// SetAttributes is found among public base methods, as are SetInnerText and
			// ForceCalculateProperties, while the other overrides target non-public ones.
			typeBuilder.DefineMethodOverride(methodBuilder, parent.GetMethod(methodBuilder.Name, BindingFlags.Public | BindingFlags.Instance));
		}

		/// <summary>
		/// Emits a guarded call: if CheckChildrenOfAncestorsVisited(context) on this node returns
		/// true, context.Execute() runs; used by SetAttributes and SetInnerText for childless
		/// nodes.
		/// </summary>
		private static void EmitExecutionCall(Type contextType, GroboIL il)
		{
			il.EmitIfThen(
				_il =>
				{
					_il.Ldarg(0);
					_il.Ldarg(1);
					_il.SafeCall(typeof(StatelessTreeNode<>).MakeGenericType(contextType).GetMethod("CheckChildrenOfAncestorsVisited", BindingFlags.Instance | BindingFlags.NonPublic));
				},
				_il =>
				{
					_il.Ldarg(1);
					_il.SafeCall(contextType.GetMethod("Execute"));
				});
		}

		private void BuildSetInnerText(CompileTreeNode node, TypeBuilder typeBuilder, Type parent, Type contextType)
		{
			// Nodes with no inner-text paths keep the base SetInnerText.
			if (node.InnerTextPaths.Count == 0)
				return;

			var parameterTypes = new[] { contextType, typeof(string) };
			var methodBuilder = typeBuilder.DefineMethod("SetInnerText", MethodAttributes.Virtual | MethodAttributes.Family | MethodAttributes.FamANDAssem, typeof(void), parameterTypes);
			methodBuilder.DefineParameter(1, ParameterAttributes.In, "context");
			methodBuilder.DefineParameter(2, ParameterAttributes.In, "value");

			using (var il = new GroboIL(methodBuilder))
			{
				// Each mapped context field receives the text only while it is null, so a value
				// already set is kept.
				foreach (var fieldName in node.InnerTextPaths)
				{
					var field = contextType.GetField(fieldName);
					il.EmitIfThen(
						_il =>
						{
							_il.Ldarg(1);
							_il.Ldfld(field);
							_il.IsNull(field.FieldType);
						},
						_il =>
						{
							_il.Ldarg(1);
							_il.Ldarg(2);
							_il.Stfld(field);
						});
				}

				// As in SetAttributes, a childless node tries execution once, after every
				// inner-text field is filled.
				if (!node.Children.Any())
					EmitExecutionCall(contextType, il);

				il.Ret();
			}

			typeBuilder.DefineMethodOverride(methodBuilder, parent.GetMethod(methodBuilder.Name, BindingFlags.Public | BindingFlags.Instance));
		}

		private void BuildGetChild(TypeBuilder typeBuilder, Dictionary<string, FieldInfo> childFieldInfos, Type parent, Type contextType, bool forcedExecute)
		{
			var methodParameters = new[] { contextType, typeof(string) };
			var methodBuilder = typeBuilder.DefineMethod("GetChild", MethodAttributes.Virtual | MethodAttributes.Family | MethodAttributes.FamANDAssem, parent, methodParameters);

			using (var il = new GroboIL(methodBuilder))
			{
				// With forcedExecute, GetChild runs context.Execute and returns null before any
				// child lookup; the name dispatch below is still emitted but is not reached in
				// that case.
				if (forcedExecute)
				{
					il.Ldarg(1);
					il.SafeCall(contextType.GetMethod("Execute"));
					il.Ldnull();
					il.Ret();
				}

				// Keys and fields come from one enumeration of the dictionary, so index idx in the
				// EmitIfs callback selects the field belonging to keys[idx].
				var pairs = childFieldInfos.Select(x => new { key = x.Key, value = x.Value }).ToArray();
				var keys = pairs.Select(x => x.key).ToArray();
				var values = pairs.Select(x => x.value).ToArray();
				il.Ldarg(2);
				il.EmitIfs(keys, (_il, idx, _) =>
				{
					_il.Ldarg(0);
					_il.Ldfld(values[idx]);
					_il.Ret();
				});

				// An unmatched name, or any name on a node without children, returns null.
				il.Ldnull();
				il.Ret();
			}

			typeBuilder.DefineMethodOverride(methodBuilder, parent.GetMethod(methodBuilder.Name, BindingFlags.NonPublic | BindingFlags.Instance));
		}

		private static void BuildCtor(TypeBuilder typeBuilder, Type parentType, FieldInfo[] childFieldInfos, Type contextType)
		{
			var methodParameters = new[] { parentType };
			// The constructor takes the parent node, passes it to the non-public base constructor,
			// then creates every child at once, so constructing the root builds the whole subtree.
			var methodBuilder = typeBuilder.DefineConstructor(MethodAttributes.Public, CallingConventions.HasThis, methodParameters);
			methodBuilder.DefineParameter(1, ParameterAttributes.In, "parent");

			using (var il = new GroboIL(methodBuilder))
			{
				il.Ldarg(0);
				il.Ldarg(1);
				il.SafeCall(
					typeof(StatelessTreeNode<>).MakeGenericType(contextType).GetConstructor(
						BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { parentType }, new ParameterModifier[0]));
				foreach (var fieldInfo in childFieldInfos)
				{
					// this is pushed twice: once as the Stfld target and once as the parent
					// argument to the child's constructor, which must take a single parameter of
					// the base node type.
					il.Ldarg(0);
					il.Dup();
					il.SafeNewobj(fieldInfo.FieldType.GetConstructor(methodParameters));
					il.Stfld(fieldInfo);
				}
				il.Ret();
			}
		}

		/// <summary>
		/// Maps each child key to a public field named "child_" plus that key, typed with the
		/// child's StatelessNodeType, so each child's type must already be set when its parent is
		/// emitted.
		/// </summary>
		private Dictionary<string, FieldInfo> BuildChildFields(CompileTreeNode node, TypeBuilder typeBuilder)
		{
			return node.Children
				.Select(nameAndChild =>
				{
					var childStatelessNodeType = nameAndChild.Value.StatelessNodeType;
					var fieldName = nameAndChild.Key;
					return new
					{
						name = fieldName,
						value = typeBuilder.DefineField("child_" + fieldName, childStatelessNodeType, FieldAttributes.Public)
					};
				})
				.ToDictionary(x => x.name, x => (FieldInfo)x.value);
		}

		private void BuildForceCalculateProperties(CompileTreeNode node, ContextTypeInfo contextTypeInfo, TypeBuilder typeBuilder, Type parent)
		{
			// Emitted only for multiple nodes whose context method info has a force-calculate
			// method; the override just passes the context to it and replaces a public base
			// method.
			if (!node.IsMultiple)
				return;
			var contextMethodInfo = contextTypeInfo.ContextMethodInfos.SingleOrDefault(x => x.Prefix == node.FullName);
			if (contextMethodInfo == null || contextMethodInfo.ForceCalculatePropertiesMethod == null)
				return;
			var contextType = contextTypeInfo.Type;
			var parameterTypes = new[] { contextType };
			var methodBuilder = typeBuilder.DefineMethod("ForceCalculateProperties", MethodAttributes.Virtual | MethodAttributes.Family | MethodAttributes.FamANDAssem, typeof(void), parameterTypes);
			methodBuilder.DefineParameter(1, ParameterAttributes.In, "context");
			using (var il = new GroboIL(methodBuilder))
			{
				il.Ldarg(1);
				il.SafeCall(contextMethodInfo.ForceCalculatePropertiesMethod);
				il.Ret();
			}
			typeBuilder.DefineMethodOverride(methodBuilder, parent.GetMethod(methodBuilder.Name, BindingFlags.Public | BindingFlags.Instance));
		}
	}
}
