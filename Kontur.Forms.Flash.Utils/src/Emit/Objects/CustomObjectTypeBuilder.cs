/*
 * Builds a runtime type with public fields in a ModuleBuilder, or reuses one already defined under
 * the same name. It then emits IL that creates an instance and fills each field from a local. The
 * type name is made from the namespace prefix, the method signature text and the return type name,
 * so the same combination maps to one type. CreateInstance requires the field names given to
 * BuildIfNeed to match the CustomFieldInfo names, because fields are looked up by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using GrEmit;
using Kontur.Forms.Flash.Utils.Extensions;

namespace Kontur.Forms.Flash.Utils.Emit.Objects
{
    public class CustomObjectTypeBuilder
    {
        public static Type BuildIfNeed(Dictionary<string, Type> fieldNameToItsType, string methodWithSignature, Type returnType, ModuleBuilder moduleBuilder, string namespacePrefix)
        {
            // For example, prefix "P", signature "Foo(int)" and return type Decimal give
            // "P.custom_Foo(int)_Decimal".
            var typeName = $"{namespacePrefix}.custom_{methodWithSignature}_{returnType.Name}";

            var existed =
                moduleBuilder
                .GetTypes()
                .FirstOrDefault(x => x.GetUnescapedFullName() == typeName)
                ;

            if (existed != null)
                return existed;

            var typeBuilder = moduleBuilder.DefineType(typeName);
            
            foreach (var pair in fieldNameToItsType)
                typeBuilder.DefineField(pair.Key, pair.Value, FieldAttributes.Public);
            // No constructor is defined, so CreateType supplies the public parameterless one that
            // CreateInstance calls.
            var result = typeBuilder.CreateType();

            return result;
        }

        public static void CreateInstance(GroboIL il, Type customObjectType, IEnumerable<CustomFieldInfo> customFieldInfos, GroboIL.Local resultLocal, Dictionary<string, GroboIL.Local> variableNameToOutLocal = null)
        {
            // Leaves the new object on the stack; it is still there after filling.
            il.Newobj(customObjectType.GetConstructor(new Type[] {}));

            FillCustomObject(il, customFieldInfos, resultLocal, customObjectType, variableNameToOutLocal);
        }

        private static void FillCustomObject(GroboIL il, IEnumerable<CustomFieldInfo> customFieldInfos, GroboIL.Local resultLocal, Type customObjectType, Dictionary<string, GroboIL.Local> outLocals)
        {
            foreach (var customFieldInfo in customFieldInfos)
            {
                // Dup keeps a reference to the object, because Stfld consumes both the object and
                // the value.
                il.Dup();
                switch (customFieldInfo.SourceType)
                {
                    case SourceType.Self:
                        il.Ldloc(resultLocal);
                        break;
                    // Out fields need the dictionary, and a key equal to the field name; a missing
                    // key throws KeyNotFoundException.
                    case SourceType.Out:
                        if(outLocals == null)
                            throw new InvalidOperationException();
                        il.Ldloc(outLocals[customFieldInfo.Name]);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                var fieldInfo = customObjectType.GetField(customFieldInfo.Name);
                il.Stfld(fieldInfo);
            }
        }
    }
}
