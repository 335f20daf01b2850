/*
 * Base for binary comparisons. It compiles both operands, unifies Int with NullableDecimal, spills
 * the operands into locals and wraps the actual comparison in a null guard, leaving a boolean.
 * Subclasses pick the operator method called for nullable decimal, string and nullable date, and
 * IsCommutative decides whether two nulls are compared or yield false. Mismatched or unsupported
 * types throw while compiling.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

using GrEmit;
using GrEmit.Utils;

using Kontur.Forms.Flash.Utils.Emit;

using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
	internal abstract class CompareOperationCompiler<TOperation> : OperationCompilerBase<TOperation>
		where TOperation : CompareOperation
	{
		protected abstract MethodInfo DecimalEqualityOperator { get; }
		protected abstract MethodInfo StringEqualityOperator { get; }
		protected abstract MethodInfo DateTimeEqualityOperator { get; }

		protected abstract bool IsCommutative { get; }

		public CompareOperationCompiler(OperationType operationType, IOperationCompilerFactory operationCompilerFactory)
			: base(operationType, operationCompilerFactory)
		{
		}

		protected override OperationResult Compile(TOperation operation, ICompilationContext context)
		{
			var leftType = OperationCompilerFactory.Compile(operation.LeftOperation, context);
			var rightType = OperationCompilerFactory.Compile(operation.RightOperation, context);

			var il = context.Il;

			// Both operands are on the stack with right on top. An Int on either side becomes
			// NullableDecimal, and two Ints both become NullableDecimal.
			if (leftType == OperationResult.Int && rightType == OperationResult.NullableDecimal)
			{
				leftType = ConvertLeftToNullableDecimal(il, leftType, rightType);
			}
			else if (leftType == OperationResult.NullableDecimal && rightType == OperationResult.Int)
			{
				rightType = ConvertRightToNullableDecinal(il, rightType);
			}
			else if (leftType == OperationResult.Int && rightType == OperationResult.Int)
			{
				leftType = ConvertLeftToNullableDecimal(il, leftType, rightType);
				rightType = ConvertRightToNullableDecinal(il, rightType);
			}

			if (leftType != rightType)
				throw new InvalidOperationException($"Unable to perform 'Gt/Ge/Lt/Le/Eq' operation on types '{leftType}' and '{rightType}'");

			Type opType = leftType.ToType();

			// Right is stored first because it sits on top of the stack.
			var right = il.DeclareLocal(opType);
			il.Stloc(right);

			var left = il.DeclareLocal(opType);
			il.Stloc(left);

			CompilerHelper.EmitIfThenElse(
				il,
				l =>
				{
					// The guard requires both operands to be non-null, or, when IsCommutative is
					// true, both to be null. Example: with left null and right 5 the guard is
					// false, so the else branch pushes 0 and no operator is called.
					if (!IsCommutative)
					{
						CompilerHelper.IsNotNull(l, opType, left);
						CompilerHelper.IsNotNull(l, rightType.ToType(), right);
						l.And();
					}
					else
					{
						CompilerHelper.IsNotNull(l, opType, left);
						CompilerHelper.IsNotNull(l, rightType.ToType(), right);
						l.And();

						CompilerHelper.IsNotNull(l, opType, left);
						CompilerHelper.EmitNot(l);

						CompilerHelper.IsNotNull(l, rightType.ToType(), right);
						CompilerHelper.EmitNot(l);

						l.And();

						l.Or();
					}
				},
				l => EmitCompare(l, left, right),
				l => l.Ldc_I4(0));

			return OperationResult.Bool;
		}

		/// <summary>
		/// Converts the Int on top of the stack in place, leaving the left operand below it
		/// untouched.
		/// </summary>
		private OperationResult ConvertRightToNullableDecinal(GroboIL il, OperationResult rightType)
		{
			ConvertCompilerHelper.ConvertType(il, rightType.ToType(), OperationResult.NullableDecimal.RealType);

			return OperationResult.NullableDecimal;
		}

		/// <summary>
		/// The Int to convert lies beneath the right operand. Right is parked in a temporary, left
		/// is converted, and right is reloaded, which restores the original order.
		/// </summary>
		private OperationResult ConvertLeftToNullableDecimal(GroboIL il, OperationResult leftType, OperationResult rightType)
		{
			var tempLocal = il.DeclareLocal(rightType.RealType);
			il.Stloc(tempLocal);

			ConvertCompilerHelper.ConvertType(il, leftType.ToType(), OperationResult.NullableDecimal.RealType);

			il.Ldloc(tempLocal);

			return OperationResult.NullableDecimal;
		}

		/// <summary>
		/// Dispatch uses only the left type, which the earlier check makes equal to the right type.
		/// Nullable values are unwrapped to decimal or DateTime before the subclass's operator is
		/// called, while strings are passed as they are. Bool and other types throw.
		/// </summary>
		private void EmitCompare(GroboIL il, GroboIL.Local left, GroboIL.Local right)
		{
			var leftType = left.Type.ToOperationResult().OperationResultType;
			var rightType = right.Type.ToOperationResult().OperationResultType;

			switch (leftType)
			{
				case OperationResultType.NullableDecimal:
					il.Ldloc(left);
					ConvertCompilerHelper.ConvertType(il, typeof (decimal?), typeof (decimal));
					il.Ldloc(right);
					ConvertCompilerHelper.ConvertType(il, typeof (decimal?), typeof (decimal));

					il.SafeCall(DecimalEqualityOperator);
					break;
				case OperationResultType.String:
					il.Ldloc(left);
					il.Ldloc(right);

					il.SafeCall(StringEqualityOperator);
					break;
				case OperationResultType.NullableDate:
					il.Ldloc(left);
					ConvertCompilerHelper.ConvertType(il, typeof (DateTime?), typeof (DateTime));
					il.Ldloc(right);
					ConvertCompilerHelper.ConvertType(il, typeof (DateTime?), typeof (DateTime));

					il.SafeCall(DateTimeEqualityOperator);
					break;
				default:
					throw new NotSupportedException($"Unable to perform 'Gt/Ge/Lt/Le/Eq' operation on types '{leftType}' and '{rightType}'");
			}
		}
	}
}
