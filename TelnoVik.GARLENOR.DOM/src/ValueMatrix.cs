/*
 * Wraps a two-dimensional decimal array and gives it element-wise arithmetic and comparison
 * operators. A comparison against a scalar is true only when every element passes. A
 * matrix-to-matrix comparison is true only when every pair of corresponding elements passes. Both
 * stop at the first element that fails. Arithmetic builds a new array through shared helpers that
 * take a private delegate, so the operands' arrays are left unchanged. Operands must be non-null,
 * because each operator reads their array directly.
 */
using System;


namespace TelnoVik.GARLENOR.DOM
{
	public class ValueMatrix
	{
		private readonly decimal[,] data;

		/// <summary>
		/// Keeps the caller's array itself, so later changes to that array are visible through the
		/// matrix.
		/// </summary>
		internal ValueMatrix(decimal[,] data)
		{
			this.data = data;
		}


		public bool Equals(ValueMatrix other)
		{
			if(ReferenceEquals(null, other)) return false;
			if(ReferenceEquals(this, other)) return true;
			return Equals(other.data, data);
		}

		public override bool Equals(object obj)
		{
			if(ReferenceEquals(null, obj)) return false;
			if(ReferenceEquals(this, obj)) return true;
			if(obj.GetType() != typeof (ValueMatrix)) return false;
			return Equals((ValueMatrix) obj);
		}

		public override int GetHashCode()
		{
			return data != null ? data.GetHashCode() : 0;
		}



		/// <summary>
		/// Each helper takes one of these delegates, so the element loops are written once and each
		/// operator supplies only its per-element step.
		/// </summary>
		private delegate decimal ArithmeticOperationDelegate(decimal left, decimal right);

		private delegate bool LogicOperationDelegate(decimal left, decimal right);

		private delegate decimal UnaryOperationDelegate(decimal left);


		/// <summary>
		/// Both dimensions must match or ArgumentException is thrown. A matrix with no elements
		/// gives true.
		/// </summary>
		private static bool DoElementwiseLogicOperation(decimal[,] leftData, decimal[,] rightData, LogicOperationDelegate op)
		{
			if(leftData.GetLength(0) != rightData.GetLength(0)) throw new ArgumentException("Размерности массивов не совпадают");
			if(leftData.GetLength(1) != rightData.GetLength(1)) throw new ArgumentException("Размерности массивов не совпадают");
			for(int i = 0; i < leftData.GetLength(0); i++)
				for(int j = 0; j < leftData.GetLength(1); j++)
					if(!op(leftData[i, j], rightData[i, j]))
						return false;
			return true;
		}

		/// <summary>
		/// Decimal addition and subtraction throw OverflowException beyond the decimal range
		/// instead of wrapping.
		/// </summary>
		private static ValueMatrix DoElementwiseArithmeticOperation(decimal[,] leftData, decimal[,] rightData, ArithmeticOperationDelegate op)
		{
			if(leftData.GetLength(0) != rightData.GetLength(0)) throw new ArgumentException("Размерности массивов не совпадают");
			if(leftData.GetLength(1) != rightData.GetLength(1)) throw new ArgumentException("Размерности массивов не совпадают");
			decimal[,] result = new decimal[leftData.GetLength(0), leftData.GetLength(1)];
			for(int i = 0; i < leftData.GetLength(0); i++)
				for(int j = 0; j < leftData.GetLength(1); j++)
					result[i, j] = op(leftData[i, j], rightData[i, j]);
			return new ValueMatrix(result);
		}

		private static ValueMatrix DoUnaryOperation(decimal[,] data, UnaryOperationDelegate op)
		{
			decimal[,] result = new decimal[data.GetLength(0), data.GetLength(1)];
			for(int i = 0; i < data.GetLength(0); i++)
				for(int j = 0; j < data.GetLength(1); j++)
					result[i, j] = op(data[i, j]);
			return new ValueMatrix(result);
		}


		/// <summary>
		/// Scalar comparisons walk each dimension from its lower to its upper bound. Example: for
		/// [[1, 2], [3, 4]], &gt;= 1 is true, while &gt; 1 is false because 1 is not above 1.
		/// </summary>
		public static bool operator >=(ValueMatrix left, decimal right)
		{
			decimal[,] d = left.data;
			int nRows1 = d.GetUpperBound(0);
			int nCols1 = d.GetUpperBound(1);
			for(int i = d.GetLowerBound(0); i <= nRows1; i++)
				for(int j = d.GetLowerBound(1); j <= nCols1; j++)
				{
					decimal val = d[i, j];
					if(val < right)
						return false;
				}
			return true;
		}

		public static bool operator <=(ValueMatrix left, decimal right)
		{
			decimal[,] d = left.data;
			int nRows1 = d.GetUpperBound(0);
			int nCols1 = d.GetUpperBound(1);
			for(int i = d.GetLowerBound(0); i <= nRows1; i++)
				for(int j = d.GetLowerBound(1); j <= nCols1; j++)
				{
					decimal val = d[i, j];
					if(val > right)
						return false;
				}
			return true;
		}

		public static bool operator >(ValueMatrix left, decimal right)
		{
			decimal[,] d = left.data;
			int nRows1 = d.GetUpperBound(0);
			int nCols1 = d.GetUpperBound(1);
			for(int i = d.GetLowerBound(0); i <= nRows1; i++)
				for(int j = d.GetLowerBound(1); j <= nCols1; j++)
				{
					decimal val = d[i, j];
					if(val <= right)
						return false;
				}
			return true;
		}

		public static bool operator <(ValueMatrix left, decimal right)
		{
			decimal[,] d = left.data;
			int nRows1 = d.GetUpperBound(0);
			int nCols1 = d.GetUpperBound(1);
			for(int i = d.GetLowerBound(0); i <= nRows1; i++)
				for(int j = d.GetLowerBound(1); j <= nCols1; j++)
				{
					decimal val = d[i, j];
					if(val >= right)
						return false;
				}
			return true;
		}

		public static bool operator ==(ValueMatrix left, decimal right)
		{
			decimal[,] d = left.data;
			int nRows1 = d.GetUpperBound(0);
			int nCols1 = d.GetUpperBound(1);
			for(int i = d.GetLowerBound(0); i <= nRows1; i++)
				for(int j = d.GetLowerBound(1); j <= nCols1; j++)
				{
					decimal val = d[i, j];
					if(val != right)
						return false;
				}
			return true;
		}

		/// <summary>
		/// True only when no element equals the scalar. So for [[1, 2]], both == 1 and != 1 are
		/// false; with no elements, both are true.
		/// </summary>
		public static bool operator !=(ValueMatrix left, decimal right)
		{
			decimal[,] d = left.data;
			int nRows1 = d.GetUpperBound(0);
			int nCols1 = d.GetUpperBound(1);
			for(int i = d.GetLowerBound(0); i <= nRows1; i++)
				for(int j = d.GetLowerBound(1); j <= nCols1; j++)
				{
					decimal val = d[i, j];
					if(val == right)
						return false;
				}
			return true;
		}

		public static bool operator <=(ValueMatrix left, ValueMatrix right)
		{
			return DoElementwiseLogicOperation(left.data, right.data, le);
		}

		public static bool operator >=(ValueMatrix left, ValueMatrix right)
		{
			return DoElementwiseLogicOperation(left.data, right.data, ge);
		}

		/// <summary>
		/// Both == and != need every pair to pass. For [[1, 2]] and [[1, 3]], == fails on 2 against
		/// 3 and != fails on 1 against 1, so both are false.
		/// </summary>
		public static bool operator ==(ValueMatrix left, ValueMatrix right)
		{
			return DoElementwiseLogicOperation(left.data, right.data, eq);
		}

		public static bool operator !=(ValueMatrix left, ValueMatrix right)
		{
			return DoElementwiseLogicOperation(left.data, right.data, ne);
		}


		private static bool ge(decimal left, decimal right)
		{
			return left >= right;
		}

		private static bool le(decimal left, decimal right)
		{
			return left <= right;
		}

		private static bool eq(decimal left, decimal right)
		{
			return left == right;
		}

		private static bool ne(decimal left, decimal right)
		{
			return left != right;
		}


		/// <summary>
		/// Example: [[1, 2]] + [[3, 4]] gives [[4, 6]] in a new matrix. Mismatched sizes throw
		/// ArgumentException.
		/// </summary>
		public static ValueMatrix operator +(ValueMatrix left, ValueMatrix right)
		{
			return DoElementwiseArithmeticOperation(left.data, right.data, plus);
		}


		private static decimal plus(decimal left, decimal right)
		{
			return left + right;
		}


		public static ValueMatrix operator -(ValueMatrix left, ValueMatrix right)
		{
			return DoElementwiseArithmeticOperation(left.data, right.data, minus);
		}


		/// <summary>
		/// Here the method group minus resolves to the one-argument overload because
		/// UnaryOperationDelegate takes one decimal. For binary subtraction it resolves to the
		/// two-argument overload.
		/// </summary>
		public static ValueMatrix operator -(ValueMatrix operand)
		{
			return DoUnaryOperation(operand.data, minus);
		}


		private static decimal minus(decimal left, decimal right)
		{
			return left - right;
		}

		private static decimal minus(decimal operand)
		{
			return -operand;
		}
	}
}
