/*
 * Pairs an OperationResultType tag with a CLR Type and offers shared instances for the built-in
 * kinds. Equality has two modes: results tagged Custom compare by RealType, and all others compare
 * by tag alone, ignoring RealType. GetHashCode and ToString follow the same split, so instances
 * work as dictionary keys and read clearly in messages.
 */
using System;
using System.Collections.Generic;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
	internal class OperationResult
	{
		public OperationResult(OperationResultType operationResultType, Type realType)
		{
			OperationResultType = operationResultType;
			RealType = realType;
		}

		public OperationResultType OperationResultType { get; }

		public Type RealType { get; }

		public static readonly OperationResult Bool = new OperationResult(OperationResultType.Bool, typeof(bool));
		public static readonly OperationResult NullableDecimal = new OperationResult(OperationResultType.NullableDecimal, typeof(decimal?));
		public static readonly OperationResult String = new OperationResult(OperationResultType.String, typeof(string));
		public static readonly OperationResult NullableInt = new OperationResult(OperationResultType.NullableInt, typeof(int?));
		public static readonly OperationResult Int = new OperationResult(OperationResultType.Int, typeof(int));
		public static readonly OperationResult NullableDate = new OperationResult(OperationResultType.NullableDate, typeof(DateTime?));
		public static readonly OperationResult PrivateSet = new OperationResult(OperationResultType.PrivateSet, typeof(List<string>));
		/// <summary>
		/// Unknown carries no CLR type, so its RealType is null.
		/// </summary>
		public static readonly OperationResult Unknown = new OperationResult(OperationResultType.Unknown, null);
		public static readonly OperationResult JsonObject = new OperationResult(OperationResultType.JsonObject, typeof(Common.Interoperability.JsonObject));
		public static readonly OperationResult JsonList = new OperationResult(OperationResultType.JsonList, typeof(Common.Interoperability.JsonList));
		public static readonly OperationResult JsonHashSet = new OperationResult(OperationResultType.JsonHashSet, typeof(Common.Interoperability.JsonHashSet));

		public static bool operator ==(OperationResult operationResult1, OperationResult operationResult2)
		{
			if (ReferenceEquals(operationResult1, operationResult2))
				return true;
			if (ReferenceEquals(operationResult1, null) || ReferenceEquals(operationResult2, null))
				return false;
			// RealType decides only when both sides are Custom. A Custom result holding
			// typeof(bool) still differs from Bool, because the tags differ.
			if (operationResult1.OperationResultType == OperationResultType.Custom && operationResult2.OperationResultType == OperationResultType.Custom)
				return operationResult1.RealType == operationResult2.RealType;
			// Outside Custom the tag alone decides, so new
			// OperationResult(OperationResultType.Bool, typeof(int)) equals Bool.
			return operationResult1.OperationResultType == operationResult2.OperationResultType;
		}

		public static bool operator !=(OperationResult operationResult1, OperationResult operationResult2)
		{
			return !(operationResult1 == operationResult2);
		}

		public override int GetHashCode()
		{
			// The hash mirrors the equality rule so that equal results share a hash. Custom hashes
			// its RealType, or uses 0 when RealType is null; any other tag hashes the tag.
			if (OperationResultType == OperationResultType.Custom)
				return RealType != null ? RealType.GetHashCode() : 0;
			return OperationResultType.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			var operationResult = obj as OperationResult;
			// The as-cast yields null for objects of other types, which makes Equals return false
			// for them.
			return operationResult != null && this == operationResult;
		}

		public override string ToString()
		{
			// Only Custom shows its RealType, since every other tag already implies one fixed
			// type.
			return OperationResultType == OperationResultType.Custom
				? $"({OperationResultType}, {RealType})"
				: OperationResultType.ToString();
		}
	}
}
