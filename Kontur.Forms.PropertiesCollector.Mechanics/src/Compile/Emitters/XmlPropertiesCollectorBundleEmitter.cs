/*
 * Generates a static bundle type, PropertiesBundle.XmlPropertiesCollectorBundle, that wraps a
 * given startup type. Its GetProperties method starts the startup type with a plugin provider, a
 * global container and a scenario, collects properties from an XmlReader, and maps each IProperty
 * into a generated PropertiesBundle.Property that carries Key, Value and Description strings.
 * HasRules forwards to the startup type. The Property type is created first, because the
 * conversion method and the return type of GetProperties both need it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml;
using GrEmit;
using Kontur.Forms.PropertiesCollector.Common;
using Kontur.Forms.PropertiesCollector.Common.Interoperability;
using Kontur.Forms.PropertiesCollector.Common.Mimicry;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters
{
    internal class XmlPropertiesCollectorBundleEmitter : IXmlPropertiesCollectorBundleEmitter
    {
        private const string @namespace = "PropertiesBundle";

        public Type Emit(ModuleBuilder module, Type megaStartupType)
        {
            // Abstract plus Sealed is how a static class appears in metadata. Calling Emit twice
            // on the same module fails, because DefineType throws when a type name already exists.
            var xmlPropertiesCollectorBundle = module.DefineType(@namespace + "." + "XmlPropertiesCollectorBundle", TypeAttributes.Public | TypeAttributes.Abstract | TypeAttributes.Sealed);
            const string keyField = "Key";
            const string valueField = "Value";
            const string descriptionField = "Description";
            // This same array sets the Property constructor's parameter order and the order of the
            // getter calls in the conversion method, which keeps the two aligned.
            var propertyFields = new[] { keyField, valueField, descriptionField };

            var (propertyType, propertyCtor) = DefineDataClass(module, @namespace + ".Property", propertyFields);
            var convertToBundlePropertyMethod = EmitConvertToBundlePropertyMethod(xmlPropertiesCollectorBundle, propertyType, propertyCtor, propertyFields);
            EmitGetPropertiesMethod(xmlPropertiesCollectorBundle, megaStartupType, propertyType, convertToBundlePropertyMethod);
            EmitHasRulesMethod(megaStartupType, xmlPropertiesCollectorBundle);

            return xmlPropertiesCollectorBundle.CreateType();
        }

        private static void EmitHasRulesMethod(Type megaStartupType, TypeBuilder xmlPropertiesCollectorBundle)
        {
            var wrapperHasRulesMethod = xmlPropertiesCollectorBundle.DefineMethod("HasRules",
                MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Static,
                typeof(bool), new[] { typeof(int) });
            wrapperHasRulesMethod.DefineParameter(1, ParameterAttributes.In, "rulesId");
            using (var il = new GroboIL(wrapperHasRulesMethod))
            {
                il.Ldarg(0);
                // GetMethod by name returns null if the method is absent and throws if it is
                // overloaded, so the startup type needs exactly one static HasRules(int) returning
                // bool.
                il.SafeCall(megaStartupType.GetMethod("HasRules"));
                il.Ret();
            }
        }

        private static void EmitGetPropertiesMethod(TypeBuilder xmlPropertiesCollectorBundle, Type megaStartupType, Type xmlPropertyType, MethodInfo convertToBundlePropertyMethod)
        {
            var parameters = new[]
            {
                (typeof(XmlReader), "documentReader"),
                (typeof(int), "rulesId"),
                (typeof(List<object>), "plugins"),
                (typeof(string), "scenario")
            };
            var wrapperGetPropertiesMethod = xmlPropertiesCollectorBundle.DefineMethod("GetProperties", MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Static, typeof(IEnumerable<>).MakeGenericType(xmlPropertyType), parameters.Select(p => p.Item1).ToArray());
            for (var i = 0; i < parameters.Length; i++)
                wrapperGetPropertiesMethod.DefineParameter(i + 1, ParameterAttributes.In, parameters[i].Item2);

            using (var il = new GroboIL(wrapperGetPropertiesMethod))
            {
                // The stack is built as Start's four arguments: rulesId, a PluginInstanceProvider
                // over plugins, a GlobalContainer for rulesId, and the scenario.
                il.Ldarg(1);
                il.Ldarg(2);
                il.SafeNewobj(typeof(PluginInstanceProvider).GetConstructor(new[] { typeof(List<object>) }));
                il.Ldarg(1);
                il.SafeNewobj(typeof(GlobalContainer).GetConstructor(new[] { typeof(int) }));
                il.Ldarg(3);
                il.SafeCall(megaStartupType.GetMethod("Start"));

                // Start's result stays on the stack as the ITreeNode, and the reader is pushed
                // after it as the second argument of CollectPropertiesFrom.
                il.Ldarg(0);
                il.SafeCall(typeof(TreeNodeExtensions).GetMethod("CollectPropertiesFrom", new[] { typeof(ITreeNode), typeof(XmlReader) }));
                // The function object is constructed like a delegate, with a null target and the
                // pointer from Ldftn, which fits the static conversion method.
                il.Ldnull();
                il.Ldftn(convertToBundlePropertyMethod);
                var funcType = typeof(FlashFunc<,>).MakeGenericType(typeof(IProperty), xmlPropertyType);
                il.SafeNewobj(funcType.GetConstructor(new[] { typeof(object), typeof(IntPtr) }));
                var selectMethod = typeof(EnumerableExtensionsFlashFunc).GetMethod("Select").MakeGenericMethod(typeof(IProperty), xmlPropertyType);
                // Select maps the IEnumerable<IProperty> from CollectPropertiesFrom into an
                // IEnumerable<Property>, matching the declared return type.
                il.SafeCall(selectMethod);
                il.Ret();
            }
        }

        private static MethodInfo EmitConvertToBundlePropertyMethod(TypeBuilder type, Type xmlPropertyType, ConstructorInfo xmlPropertyCtor, string[] propertyFields)
        {
            var convertToBundlePropertyMethod = type.DefineMethod("ConvertToBundleProperty", MethodAttributes.Private | MethodAttributes.Static, CallingConventions.Standard, xmlPropertyType, new[] { typeof(IProperty) });
            using (var il = new GroboIL(convertToBundlePropertyMethod))
            {
                // IProperty must expose string getters named Key, Value and Description. Otherwise
                // GetProperty returns null and this step fails.
                foreach (var propertyField in propertyFields)
                {
                    il.Ldarg(0);
                    il.SafeCall(typeof(IProperty).GetProperty(propertyField).GetGetMethod());
                }

                // The three pushed strings are consumed in field order by the generated
                // constructor.
                il.SafeNewobj(xmlPropertyCtor);
                il.Ret();
            }
            return convertToBundlePropertyMethod;
        }

        private static (Type type, ConstructorInfo ctor) DefineDataClass(ModuleBuilder module, string name, string[] fieldNames)
        {
            var propertyType = module.DefineType(name, TypeAttributes.Public);
            // The constructor takes one string for each field name, in array order.
            var ctor = propertyType.DefineConstructor(MethodAttributes.PrivateScope, CallingConventions.HasThis, fieldNames.Select(_ => typeof(string)).ToArray());
            using (var il = new GroboIL(ctor))
            {
                for (var i = 0; i < fieldNames.Length; i++)
                {
                    // As with methods, FamANDAssem | Family equals Public, so the fields are
                    // public. InitOnly means only this constructor assigns them.
                    var field = propertyType.DefineField(fieldNames[i], typeof(string), FieldAttributes.FamANDAssem | FieldAttributes.Family | FieldAttributes.InitOnly);
                    il.Ldarg(0);
                    // The argument index is shifted by one because argument 0 is this.
                    il.Ldarg(i + 1);
                    il.Stfld(field);
                }
                il.Ret();
            }
            // The type is created here so it can serve as a return type and generic argument in
            // the bundle type. The ConstructorBuilder is returned for use with Newobj.
            var type = propertyType.CreateType();
            return (type, ctor);
        }
    }
}
