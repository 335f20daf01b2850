/*
 * Builds at runtime a non-public type "MegaStartup" that maps integer gfv keys to delegates for
 * the static Start method of each startup type. Emit defines a private static dictionary field and
 * fills it in an emitted static constructor. It then adds a Start method, which looks up the gfv
 * and forwards the other three arguments, and a HasRules method, which reports whether a gfv is
 * registered. The field is defined before the three member emitters run because each of them loads
 * it, and CreateType runs only after all members exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
using GrEmit;
using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.PropertiesCollector.Common;
using Kontur.Forms.PropertiesCollector.Common.Interoperability;
using Kontur.Forms.PropertiesCollector.Common.Mimicry;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters
{
    internal class MegaStartupTypeEmitter : IMegaStartupTypeEmitter
    {
        /// <summary>
        /// Each dictionary value pairs a startup type with the gfv numbers it serves; the string
        /// keys are not read.
        /// </summary>
        public Type Emit(ModuleBuilder module, Dictionary<string, (Type, List<int>)> idToStartupTypeAndGfvs)
        {
            var megaStartupType = module.DefineType("MegaStartup", global::System.Reflection.TypeAttributes.NotPublic);
            var dictField = megaStartupType.DefineField("gfvToStartupFunc", dictType, global::System.Reflection.FieldAttributes.Static | global::System.Reflection.FieldAttributes.Private);
            EmitCctor(idToStartupTypeAndGfvs, megaStartupType, dictField);
            EmitStartMethod(megaStartupType, dictField);
            EmitHasRulesMethod(megaStartupType, dictField);
            return megaStartupType.CreateType();
        }

        private static void EmitCctor(Dictionary<string, (Type, List<int>)> idToStartupTypeAndGfvs, TypeBuilder megaStartupType, global::System.Reflection.Emit.FieldBuilder dictField)
        {
            var ctor = megaStartupType.DefineConstructor(global::System.Reflection.MethodAttributes.Static | global::System.Reflection.MethodAttributes.FamANDAssem | global::System.Reflection.MethodAttributes.Family, global::System.Reflection.CallingConventions.Standard, new Type[] { });
            using (var il = new GroboIL(ctor))
            {
                il.SafeNewobj(dictType.GetConstructor(new Type[] { }));
                var dict = il.DeclareLocal(dictType);
                il.Stloc(dict);

                // Flattens every id entry into one gfv-to-startup-type map. ToDictionary throws
                // ArgumentException during emission if a gfv is listed twice, whether under one id
                // or under several.
                var gfvToContainerType = idToStartupTypeAndGfvs
                    .SelectMany(x => x.Value.Item2.Select(gfv => new
                    {
                        gfv,
                        startupType = x.Value.Item1
                    }))
                    .ToDictionary(x => x.gfv, x => x.startupType);

                // A startup type that serves more than one gfv gets its delegate built once into a
                // local and reused. ToDictionary is eager, so this IL is emitted here, after the
                // dictionary is stored and before the Add loop. Example: if type A serves gfvs 1
                // and 2 and type B serves 3, one local holds A's delegate and B's is created
                // inline.
                var commonTypes = gfvToContainerType
                    .Select(x => x.Value)
                    .GroupBy(x => x)
                    .Where(x => x.Count() > 1)
                    .ToDictionary(x => x.Key, x =>
                        {
                            EmitFuncConstruction(il, x.Key, funcType);
                            var local = il.DeclareLocal(funcType);
                            il.Stloc(local);
                            return local;
                        });
                
                foreach (var kv in gfvToContainerType)
                {
                    var gfv = kv.Key;
                    var startupType = kv.Value;

                    // Pushes the dictionary, the key and the delegate in the order Dictionary.Add
                    // expects.
                    il.Ldloc(dict);
                    il.Ldc_I4(gfv);
                    if (commonTypes.ContainsKey(startupType))
                        il.Ldloc(commonTypes[startupType]);
                    else
                        EmitFuncConstruction(il, startupType, funcType);
                    
                    il.SafeCall(dictType.GetMethod("Add"));
                }
                // The filled dictionary is stored into the field only after every entry has been
                // added.
                il.Ldloc(dict);
                il.Stfld(dictField);
                il.Ret();
            }
        }
        
        private static void EmitHasRulesMethod(TypeBuilder megaStartupType, global::System.Reflection.Emit.FieldBuilder dictField)
        {
            var method = megaStartupType.DefineMethod("HasRules", global::System.Reflection.MethodAttributes.Static | global::System.Reflection.MethodAttributes.FamANDAssem | global::System.Reflection.MethodAttributes.Family, typeof (bool), new[] {typeof (int)});
            using (var il = new GroboIL(method))
            {
                // The emitted body returns ContainsKey for the gfv argument, so HasRules is true
                // for exactly the gfvs given to the static constructor.
                il.Ldfld(dictField);
                il.Ldarg(0);
                il.SafeCall(dictType.GetMethod("ContainsKey"));
                il.Ret();
            }
        }

        private static void EmitFuncConstruction(GroboIL il, Type startupType, Type nextFuncType)
        {
            // A null target plus the function pointer of a static Start yields a delegate over
            // that static method. Each startup type therefore needs a static Start whose signature
            // matches FlashFunc, which StartupTypeEmitter produces.
            il.Ldnull();
            il.Ldftn(startupType.GetMethod("Start"));
            il.SafeNewobj(nextFuncType.GetConstructor(new[] { typeof(object), typeof(IntPtr) }));
        }

        private static void EmitStartMethod(TypeBuilder megaStartupType, global::System.Reflection.Emit.FieldBuilder dictField)
        {
            // gfv comes first and is consumed by the lookup; the other three parameters match the
            // delegate's and are forwarded unchanged.
            var funcArgTypes = new[] { typeof(int), typeof(IPluginInstanceProvider), typeof(GlobalContainer), typeof(string) };
            var method = megaStartupType.DefineMethod("Start", global::System.Reflection.MethodAttributes.Static | global::System.Reflection.MethodAttributes.FamANDAssem | global::System.Reflection.MethodAttributes.Family, typeof(ITreeNode), funcArgTypes);
            method.DefineParameter(1, global::System.Reflection.ParameterAttributes.None, "gfv");
            method.DefineParameter(2, global::System.Reflection.ParameterAttributes.None, "pluginInstanceProvider");
            method.DefineParameter(3, global::System.Reflection.ParameterAttributes.None, "globalContainer");
            method.DefineParameter(4, global::System.Reflection.ParameterAttributes.None, "scenario");
            using (var il = new GroboIL(method))
            {
                // If the gfv is registered, the branch fetches its delegate with the dictionary
                // indexer, invokes it with arguments 1 to 3 and returns the resulting tree node.
                // Otherwise execution falls through to return null.
                il.EmitIfThen(
                    _il =>
                    {
                        _il.Ldfld(dictField);
                        _il.Ldarg(0);
                        _il.SafeCall(dictType.GetMethod("ContainsKey"));
                    },
                    _il =>
                    {
                        _il.Ldfld(dictField);
                        _il.Ldarg(0);
                        // The lambda x => x[0] is only inspected to obtain the indexer's getter
                        // and is never run.
                        _il.SafeCall(GrEmit.Utils.HackHelpers.GetMethodDefinition<Dictionary<int, FlashFunc<IPluginInstanceProvider, GlobalContainer, string, ITreeNode>>>(x => x[0]));
                        _il.Ldarg(1);
                        _il.Ldarg(2);
                        _il.Ldarg(3);
                        _il.SafeCall(funcType.GetMethod("Invoke"));
                        _il.Ret();
                    });

                il.Ldnull();
                il.Ret();
            }
        }

        /// <summary>
        /// dictType is Dictionary&lt;int, funcType&gt;; every emitted dictionary call resolves its
        /// method on it.
        /// </summary>
        private static readonly Type funcType = typeof (FlashFunc<IPluginInstanceProvider, GlobalContainer, string, ITreeNode>);
        private static readonly Type dictType = typeof (Dictionary<,>).MakeGenericType(new []{typeof(int), funcType});
    }
}
