// Stand-in for GrEmit's GroboIL (the GrEmit library is not served by NuGet): a thin wrapper over
// System.Reflection.Emit's ILGenerator with only the members that Kontur.Forms.Flash.Utils and
// Kontur.Forms.PropertiesCollector.Mechanics call. It emits the instructions as asked and does no
// stack checking of its own.
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace GrEmit
{
    public class GroboIL : IDisposable
    {
        private readonly ILGenerator il;

        public GroboIL(MethodBuilder method)
        {
            il = method.GetILGenerator();
        }

        public GroboIL(ConstructorBuilder constructor)
        {
            il = constructor.GetILGenerator();
        }

        public GroboIL(DynamicMethod method)
        {
            il = method.GetILGenerator();
        }

        public void Dispose()
        {
        }

        public class Local
        {
            internal Local(LocalBuilder builder, string name)
            {
                Builder = builder;
                Name = name;
            }

            internal LocalBuilder Builder { get; }
            public string Name { get; }
            public Type Type => Builder.LocalType;
        }

        public class Label
        {
            internal Label(System.Reflection.Emit.Label label, string name)
            {
                Value = label;
                Name = name;
            }

            internal System.Reflection.Emit.Label Value { get; }
            public string Name { get; }
        }

        public Local DeclareLocal(Type type, bool pinned = false)
        {
            return new Local(il.DeclareLocal(type, pinned), null);
        }

        /// <summary>
        /// Names serve only for reading; locals are always zero-initialised, so zeroInit asks for
        /// nothing more.
        /// </summary>
        public Local DeclareLocal(Type type, string name, bool appendUniquePrefix = true, bool zeroInit = false)
        {
            return new Local(il.DeclareLocal(type), name);
        }

        public Label DefineLabel(string name)
        {
            return new Label(il.DefineLabel(), name);
        }

        public void MarkLabel(Label label) => il.MarkLabel(label.Value);

        public void Br(Label label) => il.Emit(OpCodes.Br, label.Value);
        public void Brfalse(Label label) => il.Emit(OpCodes.Brfalse, label.Value);
        public void Brtrue(Label label) => il.Emit(OpCodes.Brtrue, label.Value);

        public void Switch(params Label[] labels)
        {
            il.Emit(OpCodes.Switch, Array.ConvertAll(labels, l => l.Value));
        }

        public void Ret() => il.Emit(OpCodes.Ret);
        public void Dup() => il.Emit(OpCodes.Dup);
        public void Pop() => il.Emit(OpCodes.Pop);
        public void Ldnull() => il.Emit(OpCodes.Ldnull);
        public void Ldstr(string value) => il.Emit(OpCodes.Ldstr, value);
        public void Ldc_I4(int value) => il.Emit(OpCodes.Ldc_I4, value);
        public void Ldc_I8(long value) => il.Emit(OpCodes.Ldc_I8, value);

        public void Ldarg(int index)
        {
            if (index <= 255)
                il.Emit(OpCodes.Ldarg_S, (byte)index);
            else
                il.Emit(OpCodes.Ldarg, (short)index);
        }

        public void Ldloc(Local local) => il.Emit(OpCodes.Ldloc, local.Builder);
        public void Ldloca(Local local) => il.Emit(OpCodes.Ldloca, local.Builder);
        public void Stloc(Local local) => il.Emit(OpCodes.Stloc, local.Builder);

        public void Ldfld(FieldInfo field) => il.Emit(field.IsStatic ? OpCodes.Ldsfld : OpCodes.Ldfld, field);
        public void Ldflda(FieldInfo field) => il.Emit(field.IsStatic ? OpCodes.Ldsflda : OpCodes.Ldflda, field);
        public void Stfld(FieldInfo field) => il.Emit(field.IsStatic ? OpCodes.Stsfld : OpCodes.Stfld, field);

        public void Initobj(Type type) => il.Emit(OpCodes.Initobj, type);
        public void Newarr(Type elementType) => il.Emit(OpCodes.Newarr, elementType);
        public void Ldelem(Type elementType) => il.Emit(OpCodes.Ldelem, elementType);
        public void Stelem(Type elementType) => il.Emit(OpCodes.Stelem, elementType);

        public void Ldftn(MethodInfo method) => il.Emit(OpCodes.Ldftn, method);
        public void Newobj(ConstructorInfo constructor) => il.Emit(OpCodes.Newobj, constructor);

        public void Add() => il.Emit(OpCodes.Add);
        public void Sub() => il.Emit(OpCodes.Sub);
        public void And() => il.Emit(OpCodes.And);
        public void Or() => il.Emit(OpCodes.Or);
        public void Ceq() => il.Emit(OpCodes.Ceq);

        public void Rem(bool signed) => il.Emit(signed ? OpCodes.Rem : OpCodes.Rem_Un);

        /// <summary>
        /// Calls a constructor on an instance already on the stack (a base or this constructor).
        /// </summary>
        public void Call(ConstructorInfo constructor) => il.Emit(OpCodes.Call, constructor);

        /// <summary>
        /// Static methods and methods of value types are called directly, virtual methods through
        /// callvirt; with constrained the receiver is an address of that type.
        /// </summary>
        public void Call(MethodInfo method, Type constrained = null, bool tailcall = false, Type[] optionalParameterTypes = null, bool isVirtual = false)
        {
            if (tailcall)
                il.Emit(OpCodes.Tailcall);
            OpCode opCode;
            if (method.IsStatic)
                opCode = OpCodes.Call;
            else if (constrained != null)
            {
                il.Emit(OpCodes.Constrained, constrained);
                opCode = OpCodes.Callvirt;
            }
            else if (isVirtual || (method.IsVirtual && !method.DeclaringType.IsValueType))
                opCode = OpCodes.Callvirt;
            else
                opCode = OpCodes.Call;
            il.EmitCall(opCode, method, optionalParameterTypes);
        }

        public void Callnonvirt(MethodInfo method, bool tailcall = false, Type[] optionalParameterTypes = null)
        {
            if (tailcall)
                il.Emit(OpCodes.Tailcall);
            il.EmitCall(OpCodes.Call, method, optionalParameterTypes);
        }
    }
}
