/*
 * Emits IL through GroboIL for generated code: constants, null and default values, nullable
 * unwrapping, null checks, branches, console tracing, and null-guarded member access and method
 * calls. Most helpers work on the evaluation stack. They consume the value the caller pushed and
 * leave one result, so the caller must keep the stack balanced between calls. EmitIfThenElse and
 * EmitIfThen are the branching core that the null checks, EmitMethodCall and
 * EmitGetFieldOrProperty build on. EmitMethodCall finds a method by name and parameter types and
 * pushes arguments through caller callbacks; when out parameters exist, it wraps the return value
 * and the out values into a type from CustomObjectTypeBuilder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;

using GrEmit;
using GrEmit.Utils;

using Kontur.Forms.Flash.Utils.Emit.Objects;
using Kontur.Forms.Interoperability;

using GroboIL = GrEmit.GroboIL;

namespace Kontur.Forms.Flash.Utils.Emit
{
	public static class CompilerHelper
	{
		/// <summary>
		/// Rebuilds the decimal from its raw ints with the (lo, mid, hi, isNegative, scale)
		/// constructor; for example, 1.5m has bits 15, 0, 0 and scale 1, so it emits new
		/// decimal(15, 0, 0, sign, 1).
		/// </summary>
		public static void LoadDecimal(this GroboIL il, decimal value)
		{
			var bits = decimal.GetBits(value);
			// The arithmetic shift gives 0 for positive values and -1 for negative ones, and the
			// bool parameter reads any nonzero int as true.
			var sign = bits[3] >> 31;
			// Bits 16 to 23 hold the scale, which is at most 28, so the 0x7f mask keeps it whole.
			var exponent = (byte)(bits[3] >> 16 & 0x7f);
			il.Ldc_I4(bits[0]);
			il.Ldc_I4(bits[1]);
			il.Ldc_I4(bits[2]);
			il.Ldc_I4(sign);
			il.Ldc_I4(exponent);
			var constructorInfo =
				typeof(decimal).GetConstructor(new[]
					{ typeof(int), typeof(int), typeof(int), typeof(bool), typeof(byte) });
			il.Newobj(constructorInfo);
		}

		public static void LoadBool(GroboIL il, bool value)
		{
			il.Ldc_I4(value ? 1 : 0);
		}

		public static void LoadNullableDecimal(this GroboIL il, decimal value)
		{
			LoadDecimal(il, value);
			ConvertCompilerHelper.ConvertType(il, typeof(decimal), typeof(decimal?));
		}

		public static void LoadNullableBool(GroboIL il, bool value)
		{
			LoadBool(il, value);
			ConvertCompilerHelper.ConvertType(il, typeof(bool), typeof(bool?));
		}

		/// <summary>
		/// Pushes the empty value of nullableType. Any value type, Nullable&lt;T&gt; included, gets
		/// a zero-initialised local, since ldnull is only valid for references. Each call declares
		/// a new local.
		/// </summary>
		public static void LoadNull(this GroboIL il, Type nullableType)
		{
			if (nullableType.IsValueType || Nullable.GetUnderlyingType(nullableType) != null)
			{
				var localValue = il.DeclareLocal(nullableType);
				il.Ldloca(localValue);
				il.Initobj(nullableType);
				il.Ldloc(localValue);
			}
			else
				il.Ldnull();
		}

		/// <summary>
		/// Rebuilds the DateTime from Ticks and Kind so both survive, then wraps it in DateTime?.
		/// </summary>
		public static void LoadNullableDate(GroboIL il, DateTime value)
		{
			il.Ldc_I8(value.Ticks);
			il.Ldc_I4((int)value.Kind);
			il.Newobj(typeof(DateTime).GetConstructor(new[]
				{ typeof(long), typeof(DateTimeKind) }));
			ConvertCompilerHelper.ConvertType(il, typeof(DateTime), typeof(DateTime?));
		}


		/// <summary>
		/// Maps a few C# keyword names directly, since Type.GetType does not know aliases such as
		/// "int?". Any other name goes to Type.GetType, which looks only in the calling assembly
		/// and the core library unless the name is assembly-qualified; an unknown name throws.
		/// </summary>
		public static Type ToType(this string clrTypeName)
		{
			Type resultType;
			switch (clrTypeName)
			{
				case "int":
					return typeof(int);
				case "int?":
					return typeof(int?);
				case "string":
					return typeof(string);
                case "bool":
					return typeof(bool);
				case "decimal":
					return typeof(decimal);
				case "decimal?":
					return typeof(decimal?);
				default:
					resultType = Type.GetType(clrTypeName);
					if (resultType == null) throw new InvalidOperationException("Not found clrType: '" + clrTypeName + "'");
					break;
			}

			return resultType;
		}

		/// <summary>
		/// Turns the value on the stack into something an instance call can use. A non-nullable
		/// value type is copied into a local whose address is pushed, and a reference is left as
		/// is. A Nullable&lt;T&gt; is first replaced by its value-or-default, then stored and
		/// addressed the same way.
		/// </summary>
		public static void LoadRefValueOrDefault(this GroboIL il, Type type)
		{
			if (Nullable.GetUnderlyingType(type) == null)
				LoadRefIfValueType(il, type);
			else
			{
				LoadValueOrDefaultOfNullableType(il, type);
				var local = il.DeclareLocal(Nullable.GetUnderlyingType(type));
				il.Stloc(local);
				il.Ldloca(local);
			}
		}

		/// <summary>
		/// Leaves the usable value on the stack and returns its type. Nullable&lt;T&gt; becomes T
		/// through LazyCoderMethods.GetValueOrDefault, a string passes through
		/// LazyCoderMethods.StringValueOrEmpty, and any other type emits nothing and is returned as
		/// given.
		/// </summary>
		public static Type LoadValueOrDefault(this GroboIL il, Type type)
		{
			var underlyingType = Nullable.GetUnderlyingType(type);
			if (underlyingType == null)
			{
				if (type == typeof(string))
					il.Call(typeof(LazyCoderMethods).GetMethod("StringValueOrEmpty", new[] { typeof(string) }));

				return type;
			}
			else
			{
				LoadValueOrDefaultOfNullableType(il, type);
				return underlyingType;
			}
		}

		/// <summary>
		/// Closes the generic GetValueOrDefault over the underlying type, so type must be a
		/// Nullable&lt;T&gt;.
		/// </summary>
		private static void LoadValueOrDefaultOfNullableType(GroboIL il, Type type)
		{
			il.Call(typeof(LazyCoderMethods).GetMethod("GetValueOrDefault").MakeGenericMethod(Nullable.GetUnderlyingType(type)));
		}

		public static void IsNotNull(this GroboIL il, GroboIL.Local localValue)
		{
			IsNotNull(il, localValue.Type, localValue);
		}

		public static void IsNotNull(this GroboIL il, Type type, GroboIL.Local localValue)
		{
			il.Ldloc(localValue);
			IsNotNull(il, type);
		}

		/// <summary>
		/// Pushes 1 when the local holds a null reference and 0 otherwise. Any value type,
		/// including a Nullable&lt;T&gt; without a value, pushes 0 without reading the local.
		/// </summary>
		public static void IsRealNull(GroboIL il, Type type, GroboIL.Local localValue)
		{
			if (type.IsValueType)
			{
				il.Ldc_I4(0);
			}
			else
				EmitIfThenElse(il,
					_il => _il.Ldloc(localValue),
					_il => _il.Ldc_I4(0),
					_il => _il.Ldc_I4(1));
		}

		/// <summary>
		/// Consumes the value on top of the stack and pushes 1 if it is present, 0 if not.
		/// Nullable&lt;T&gt; asks LazyCoderMethods.HasValue. A non-nullable value type can't be
		/// null, so it is popped and 1 pushed. For a reference, the empty condition lets brfalse
		/// test the pushed reference itself, and null goes to the else branch.
		/// </summary>
		public static void IsNotNull(this GroboIL il, Type type)
		{
			if (Nullable.GetUnderlyingType(type) != null)
				il.Call(typeof(LazyCoderMethods).GetMethod("HasValue").MakeGenericMethod(Nullable.GetUnderlyingType(type)));
			else if (type.IsValueType)
			{
				il.Pop();
				il.Ldc_I4(1);
			}
			else
				EmitIfThenElse(il,
					() => { },
					() => il.Ldc_I4(1),
					() => il.Ldc_I4(0));
		}

		public static void IsNull(this GroboIL il, Type type)
		{
			IsNotNull(il, type);
			EmitNot(il);
		}

		/// <summary>
		/// Logical not of an int flag: ceq against 0 gives 1 for 0 and 0 for any nonzero value, so
		/// 5 becomes 0.
		/// </summary>
		public static void EmitNot(this GroboIL il)
		{
			il.Ldc_I4(0);
			il.Ceq();
		}

		public static void EmitIncrement(this GroboIL il)
		{
			il.Ldc_I4(1);
			il.Add();
		}

		/// <summary>
		/// Adds 1 to an int local in place, leaving the stack as it was.
		/// </summary>
		public static void EmitIncrement(this GroboIL il, GroboIL.Local local)
		{
			il.Ldloc(local);
			il.Ldc_I4(1);
			il.Add();
			il.Stloc(local);
		}

		public static void EmitIfThenElse(this GroboIL il, Action @if, Action then, Action @else)
		{
			var elseLabel = il.DefineLabel("elseLabel");
			var endLabel = il.DefineLabel("endLabel");
			@if();

			il.Brfalse(elseLabel);

			then();

			il.Br(endLabel);

			il.MarkLabel(elseLabel);
			@else();

			il.MarkLabel(endLabel);
		}

		/// <summary>
		/// Same as the overload above, but each callback receives the GroboIL.
		/// </summary>
		public static void EmitIfThenElse(this GroboIL il, Action<GroboIL> @if, Action<GroboIL> then, Action<GroboIL> @else)
		{
			var elseLabel = il.DefineLabel("elseLabel");
			var endLabel = il.DefineLabel("endLabel");
			@if(il);

			il.Brfalse(elseLabel);

			then(il);

			il.Br(endLabel);

			il.MarkLabel(elseLabel);
			@else(il);

			il.MarkLabel(endLabel);
		}

		/// <summary>
		/// Writes the constant string with Console.WriteLine when the generated code runs, for
		/// tracing.
		/// </summary>
		public static void EmitCWL(GroboIL il, string s)
		{
			il.Ldstr(s);
			il.Callnonvirt(typeof(string).GetMethod("ToString", new Type[] { }));
			il.Call(typeof(Console).GetMethod("WriteLine", new[] { typeof(string) }));
		}

		/// <summary>
		/// The skip path jumps straight to endLabel, so then must leave the stack as it found it.
		/// </summary>
		public static void EmitIfThen(this GroboIL il, Action @if, Action then)
		{
			@if();
			var endLabel = il.DefineLabel("endLabel");
			il.Brfalse(endLabel);
			then();
			il.MarkLabel(endLabel);
		}

		public static void EmitIfThen(this GroboIL il, Action<GroboIL> @if, Action<GroboIL> then)
		{
			@if(il);
			var endLabel = il.DefineLabel("endLabel");
			il.Brfalse(endLabel);
			then(il);
			il.MarkLabel(endLabel);
		}

		/// <summary>
		/// Pushes the AND of all methods called on argument 0, starting from 1, so an empty list
		/// yields 1. A bitwise And is used, so every method runs and nothing short-circuits.
		/// </summary>
		public static void EmitMethodAnds(this GroboIL il, List<System.Reflection.MethodInfo> methods)
		{
			il.Ldc_I4(1);
			foreach (var method in methods)
			{
				il.Ldarg(0);
				il.Call(method);
				il.And();
			}
		}

		#region Math

		/// <summary>
		/// Rounds the decimal on the stack to fractionDigits places. The pushed 1 is
		/// MidpointRounding.AwayFromZero, so 2.345 with 2 digits becomes 2.35.
		/// </summary>
		public static void EmitRound(GroboIL il, int fractionDigits)
		{
			il.Ldc_I4(fractionDigits);
			il.Ldc_I4(1);
			il.Call(mathRoundMethod);
		}

		/// <summary>
		/// Taken once from a lambda over Math.Round(decimal, int, MidpointRounding).
		/// </summary>
		private static readonly System.Reflection.MethodInfo mathRoundMethod = HackHelpers.GetMethodDefinition<decimal>(x => Math.Round(x, 0, MidpointRounding.AwayFromZero));

		#endregion

		#region Вычисление операций

		/// <summary>
		/// Declares a local zero-initialised by initobj and returns it without loading it, so the
		/// stack is unchanged; callers Ldloc it when they need the value.
		/// </summary>
		public static GroboIL.Local LoadDefaultValue(GroboIL il, Type type)
		{
			var localValue = il.DeclareLocal(type);
			il.Ldloca(localValue);
			il.Initobj(type);
			return localValue;
		}

		/// <summary>
		/// Only decimal? is unwrapped, through LoadValueOrDefault; other types emit nothing and
		/// come back unchanged.
		/// </summary>
		public static Type LoadValueForDecimal(GroboIL il, Type type)
		{
			if (type == typeof(decimal?))
				return LoadValueOrDefault(il, type);
			return type;
		}

		#endregion

		/// <summary>
		/// bool and int push a literal 0 directly. Other value types go through a zero-initialised
		/// local, and references get ldnull.
		/// </summary>
		public static void LoadDefault(GroboIL il, Type type)
		{
			if (type == typeof(bool) || type == typeof(int))
				il.Ldc_I4(0);
			else if (type.IsValueType)
			{
				var localValue = LoadDefaultValue(il, type);
				il.Ldloc(localValue);
			}
			else
				il.Ldnull();
		}

		/// <summary>
		/// Traces a field of argument 0 as "name = value" when it is not null, and writes nothing
		/// otherwise.
		/// </summary>
		public static void EmitCWL(GroboIL il, System.Reflection.FieldInfo field)
		{
			EmitIfThen(il, () =>
			{
				il.Ldarg(0);
				il.Ldfld(field);
				IsNotNull(il, field.FieldType);
			},
				() =>
				{
					il.Ldstr(field.Name + " = ");
					il.Call(typeof(Console).GetMethod("Write", new[] { typeof(string) }));
					il.Ldarg(0);
					il.Ldfld(field);
					il.Call(typeof(Console).GetMethod("WriteLine", new[] { typeof(string) }));
				});
		}

		/// <summary>
		/// Prints the value on the stack through its ToString. Value types are turned into an
		/// address first, because the call is made on a pointer.
		/// </summary>
		public static void EmitCWL(GroboIL il, Type inputType)
		{
			LoadRefIfValueType(il, inputType);
			il.Callnonvirt(inputType.GetMethod("ToString", new Type[] { }));
			il.Call(typeof(Console).GetMethod("WriteLine", new[] { typeof(string) }));
		}

        /// <summary>
        /// putThisObjectEmitter pushes the target and returns its type. The method is looked up by
        /// name and by the SignatureType of each description, and it must exist or the call throws.
        /// An instance call is guarded: with a null target the call is skipped and the empty value
        /// of the result type is pushed. Returns the type left on the stack, which is the built
        /// wrapper when out parameters exist.
        /// </summary>
        public static Type EmitMethodCall<T>(GroboIL il, ModuleBuilder moduleBuilder, string namespacePrefix, string methodName, List<ParameterDescription> parameterDescriptions,
                                             Func<Type> putThisObjectEmitter, Action<System.Reflection.MethodInfo> putMethodCallEmitter,
                                             Action<ParameterDescription, T> putParameterEmitter, List<T> callParameters)
        {
            var thisObjectType = putThisObjectEmitter();
            var paramTypes = parameterDescriptions.Select(p => p.SignatureType).ToArray();
            var methodToCall = thisObjectType.GetMethod(methodName, paramTypes);
            var methodWithSignature =
                $"{methodName}({string.Join(", ", parameterDescriptions.Select(pd => pd.ToString()))})";
            if (methodToCall == null)
                throw new InvalidOperationException($"Не удалось найти подходящий для вызова метод '{methodWithSignature}' у типа {thisObjectType}");

            var resultType = GetResultType(parameterDescriptions, moduleBuilder, namespacePrefix, methodWithSignature, methodToCall);

            // A static method needs no target, so the pushed object is dropped before the call.
            if (methodToCall.IsStatic)
            {
                il.Pop();
                InternalEmitMethodCall(il, parameterDescriptions, putMethodCallEmitter, methodToCall, resultType, putParameterEmitter, callParameters);
            }
            else
            {
                // IsNotNull consumes the copy, so the original stays as the call target in the
                // then branch and is popped in the else branch.
                il.Dup();
                EmitIfThenElse(il, () => IsNotNull(il, thisObjectType),
                               () => InternalEmitMethodCall(il, parameterDescriptions, putMethodCallEmitter, methodToCall, resultType, putParameterEmitter, callParameters),
                               () =>
                               {
                                   il.Pop();
                                   LoadNull(il, resultType);
                               });
            }
            return resultType;
        }

        /// <summary>
        /// Computes the result type EmitMethodCall would return, without emitting IL.
        /// </summary>
        public static Type GetResultType(ModuleBuilder moduleBuilder, string namespacePrefix, string methodName, List<ParameterDescription> parameterDescriptions, Type thisObjectType)
        {
            var paramTypes = parameterDescriptions.Select(p => p.SignatureType).ToArray();
            var methodToCall = thisObjectType.GetMethod(methodName, paramTypes);
            var methodWithSignature =
                $"{methodName}({string.Join(", ", parameterDescriptions.Select(pd => pd.ToString()))})";
            if (methodToCall == null)
                throw new InvalidOperationException($"Не удалось найти подходящий для вызова метод '{methodWithSignature}' у типа {thisObjectType}");

            return GetResultType(parameterDescriptions, moduleBuilder, namespacePrefix, methodWithSignature, methodToCall);
        }
        private static Type GetResultType(List<ParameterDescription> parameterDescriptions,
                                          ModuleBuilder moduleBuilder, string namespacePrefix,
                                          string methodWithSignature,
                                          System.Reflection.MethodInfo method)
        {
            var resultType = method.ReturnType;
            if (!parameterDescriptions.Any(pd => pd.IsOut))
                return resultType;

            var fields = parameterDescriptions.Where(pd => pd.IsOut)
                                              .ToDictionary(pd => pd.OutName, pd => pd.Type);
            fields.Add("@self", resultType);
            return CustomObjectTypeBuilder.BuildIfNeed(fields, methodWithSignature, resultType, moduleBuilder, namespacePrefix);
        }

        /// <summary>
        /// Arguments and out addresses go on the stack, and the callback emits the call. With out
        /// parameters, the return value is stored to a local and combined with the out locals into
        /// an instance of resultType.
        /// </summary>
        private static void InternalEmitMethodCall<T>(GroboIL il, List<ParameterDescription> parameterDescriptions, Action<System.Reflection.MethodInfo> putMethodCallEmitter,
                                                      System.Reflection.MethodInfo methodToCall, Type resultType, Action<ParameterDescription, T> putParameterEmitter,
                                                      List<T> callParameters)
        {
            var outLocals = PushParametersInStack(il, parameterDescriptions, putParameterEmitter, callParameters);

            putMethodCallEmitter(methodToCall);

            if (parameterDescriptions.Any(pd => pd.IsOut))
            {
                var localResult = il.DeclareLocal(methodToCall.ReturnType);
                il.Stloc(localResult);
                var customFields = BuildCustomFieldInfos(methodToCall.ReturnType, outLocals);
                CustomObjectTypeBuilder.CreateInstance(il, resultType, customFields, localResult, outLocals);
            }
        }

        /// <summary>
        /// callParameters hold values only for non-out parameters, so the index is shifted by the
        /// outs seen so far. For descriptions (a, out b, c) and values (x, y), a gets x and c gets
        /// callParameters[2 - 1] = y. Each out parameter gets a named local whose address is
        /// pushed, and these locals are returned keyed by OutName.
        /// </summary>
        private static Dictionary<string, GroboIL.Local> PushParametersInStack<T>(GroboIL il, List<ParameterDescription> parameterDescriptions,
                                                                                  Action<ParameterDescription, T> putParameterEmitter, List<T> callParameters)
        {
            var outLocals = new Dictionary<string, GroboIL.Local>();
            var outsBeforeCount = 0;

            for (var i = 0; i < parameterDescriptions.Count; i++)
            {
                var pd = parameterDescriptions[i];
                if (!pd.IsOut)
                    putParameterEmitter(pd, callParameters[i - outsBeforeCount]);
                else
                {
                    outsBeforeCount++;
                    var local = il.DeclareLocal(pd.Type, pd.OutName, false, true);
                    outLocals[pd.OutName] = local;
                    il.Ldloca(local);
                }
            }
            return outLocals;
        }

        private static IEnumerable<CustomFieldInfo> BuildCustomFieldInfos(Type resultType, Dictionary<string, GroboIL.Local> outLocals)
        {
            return GetOutParameters(outLocals).Concat(new[] { GetSelf(resultType) });
        }

        private static CustomFieldInfo GetSelf(Type resultType)
        {
            return new CustomFieldInfo("@self", resultType, SourceType.Self);
        }

        private static IEnumerable<CustomFieldInfo> GetOutParameters(Dictionary<string, GroboIL.Local> outLocals)
        {
            return outLocals.Select(x => new CustomFieldInfo(x.Key, x.Value.Type, SourceType.Out));
        }

        /// <summary>
        /// Fields are looked up before properties, so a field wins when both exist. Only public
        /// members are found, as with the default GetField and GetProperty lookups.
        /// </summary>
        public static Type GetFieldOrPropertyType(Type sourceType, string memberName)
        {
            return sourceType.GetField(memberName)?.FieldType ?? sourceType.GetProperty(memberName)?.PropertyType ??
                   throw new InvalidOperationException($"Не удалось найти поле или свойство '{memberName}' у типа {sourceType}");
        }

        /// <summary>
        /// Replaces the object on the stack with the member's value and returns the member type. A
        /// null object yields the empty value of the member type instead of throwing.
        /// </summary>
        public static Type EmitGetFieldOrProperty(this GroboIL il, Type sourceType, string memberName)
        {
            var fieldInfo = sourceType.GetField(memberName);

            if (fieldInfo != null)
                return LoadMember(il, sourceType, fieldInfo.FieldType, fieldInfo.IsStatic, () => il.Ldfld(fieldInfo));

            var propertyInfo = sourceType.GetProperty(memberName);

            if (propertyInfo != null)
                return LoadMember(il, sourceType, propertyInfo.PropertyType, propertyInfo.GetGetMethod().IsStatic, () => il.Call(propertyInfo.GetGetMethod()));

            throw new InvalidOperationException($"Не удалось найти поле или свойство '{memberName}' у типа {sourceType}");
        }

        /// <summary>
        /// A static member needs no target, so the object is popped. Otherwise a copy is
        /// null-checked. On the then branch, a value-type source is turned into its address before
        /// loadMember runs. On the else branch, the null object is popped and the empty value of
        /// memberType is pushed.
        /// </summary>
        private static Type LoadMember(GroboIL il, Type sourceType, Type memberType, bool isStatic, Action loadMember)
        {
            if (isStatic)
            {
                il.Pop();
                loadMember();
            }
            else
            {
                il.Dup();
                EmitIfThenElse(il,
                               () => IsNotNull(il, sourceType),
                               () =>
                               {
                                   LoadRefIfValueType(il, sourceType);
                                   loadMember();
                               },
                               () =>
                               {
                                   il.Pop();
                                   LoadNull(il, memberType);
                               });
            }
            return memberType;
        }

        /// <summary>
        /// Instance access on a struct needs its address, so the value is moved into a new local
        /// and that address is pushed. References stay on the stack unchanged.
        /// </summary>
        public static void LoadRefIfValueType(GroboIL il, Type type)
        {
            if (!type.IsValueType)
                return;
            var localThisObject = il.DeclareLocal(type);
            il.Stloc(localThisObject);
            il.Ldloca(localThisObject);
        }
    }
}
