/*
 * Immutable one-, two- and three-item tuples with value equality. Items are compared pairwise with
 * object.Equals and hashed through HashCodeHelper, and the == and != operators route through the
 * same comparison. Items are set only by the constructor, so a tuple's hash stays stable while it
 * is used as a dictionary key, as long as the items themselves do not change.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools;

public class LandaNexTuple<T1, T2, T3> : IEquatable<LandaNexTuple<T1, T2, T3>>
{
	public LandaNexTuple(T1 item1, T2 item2, T3 item3)
	{
		Item1 = item1;
		Item2 = item2;
		Item3 = item3;
	}

	public bool Equals(LandaNexTuple<T1, T2, T3> other)
	{
		if(other is null)
			return false;
		if(ReferenceEquals(this, other))
			return true;
		// object.Equals treats two null items as equal and otherwise uses the items' own Equals;
		// value-type items are boxed for the call.
		return Equals(other.Item1, Item1) && Equals(other.Item2, Item2) && Equals(other.Item3, Item3);
	}

	public override bool Equals(object obj)
	{
		if(obj is null)
			return false;
		if(ReferenceEquals(this, obj))
			return true;
		// Compares with the exact closed type, so an instance of a subclass is never equal through
		// this overload, even to a different instance of the same subclass.
		if(obj.GetType() != typeof(LandaNexTuple<T1, T2, T3>))
			return false;
		return Equals((LandaNexTuple<T1, T2, T3>)obj);
	}

	public override int GetHashCode()
	{
		unchecked
		{
			var result = HashCodeHelper<T1>.Calculate(0, Item1);
			result = HashCodeHelper<T2>.Calculate(result, Item2);
			result = HashCodeHelper<T3>.Calculate(result, Item3);
			return result;
		}
	}

	public static bool operator ==(LandaNexTuple<T1, T2, T3> left, LandaNexTuple<T1, T2, T3> right)
	{
		// The static object.Equals returns true for two nulls and false for one null, and
		// otherwise calls the virtual Equals(object) above.
		return Equals(left, right);
	}

	public static bool operator !=(LandaNexTuple<T1, T2, T3> left, LandaNexTuple<T1, T2, T3> right)
	{
		return !Equals(left, right);
	}

	public T1 Item1 { get; private set; }

	public T2 Item2 { get; private set; }

	public T3 Item3 { get; private set; }
}

public class LandaNexTuple<T1, T2> : IEquatable<LandaNexTuple<T1, T2>>
{
	public LandaNexTuple(T1 item1, T2 item2)
	{
		Item1 = item1;
		Item2 = item2;
	}

	public bool Equals(LandaNexTuple<T1, T2> other)
	{
		if(other is null)
			return false;
		if(ReferenceEquals(this, other))
			return true;
		return Equals(other.Item1, Item1) && Equals(other.Item2, Item2);
	}

	public override bool Equals(object obj)
	{
		if(obj is null)
			return false;
		if(ReferenceEquals(this, obj))
			return true;
		// Unlike the one- and three-item forms, this checks the runtime types, so two instances of
		// the same subclass can be equal.
		if(obj.GetType() != GetType())
			return false;
		return Equals((LandaNexTuple<T1, T2>)obj);
	}

	public override int GetHashCode()
	{
		unchecked
		{
			var result = HashCodeHelper<T1>.Calculate(0, Item1);
			result = HashCodeHelper<T2>.Calculate(result, Item2);
			return result;
		}
	}

	public static bool operator ==(LandaNexTuple<T1, T2> left, LandaNexTuple<T1, T2> right)
	{
		return Equals(left, right);
	}

	public static bool operator !=(LandaNexTuple<T1, T2> left, LandaNexTuple<T1, T2> right)
	{
		return !Equals(left, right);
	}

	public T1 Item1 { get; private set; }

	public T2 Item2 { get; private set; }
}

public class LandaNexTuple<T1> : IEquatable<LandaNexTuple<T1>>
{
	public LandaNexTuple(T1 item1)
	{
		Item1 = item1;
	}

	public bool Equals(LandaNexTuple<T1> other)
	{
		if(other is null)
			return false;
		if(ReferenceEquals(this, other))
			return true;
		return Equals(other.Item1, Item1);
	}

	public override bool Equals(object obj)
	{
		if(obj is null)
			return false;
		if(ReferenceEquals(this, obj))
			return true;
		if(obj.GetType() != typeof(LandaNexTuple<T1>))
			return false;
		return Equals((LandaNexTuple<T1>)obj);
	}

	public override int GetHashCode()
	{
		// The hash is the item's own hash, or 0 for a null item.
		return HashCodeHelper<T1>.Calculate(0, Item1);
	}

	public static bool operator ==(LandaNexTuple<T1> left, LandaNexTuple<T1> right)
	{
		return Equals(left, right);
	}

	public static bool operator !=(LandaNexTuple<T1> left, LandaNexTuple<T1> right)
	{
		return !Equals(left, right);
	}

	public T1 Item1 { get; private set; }
}

// SEE http://stackoverflow.com/questions/263400/what-is-the-best-algorithm-for-an-overridden-system-object-gethashcode
internal static class HashCodeHelper<T>
{
	/// <summary>
	/// Folds one item into a running hash. A null item leaves the value unchanged, and a zero
	/// running value takes the item's hash directly; otherwise the running value is multiplied by
	/// 397 and XORed, wrapping on overflow. Example: hashes 5 then 7 give 5, then 5 * 397 ^ 7 =
	/// 1985 ^ 7 = 1990. Because nulls are skipped, (null, x) and (x, null) hash alike, which only
	/// costs collisions.
	/// </summary>
	public static int Calculate(int previousValue, [CanBeNull] T item)
	{
		unchecked
		{
			if(item is null)
				return previousValue;
			return previousValue != 0 ? previousValue * 397 ^ item.GetHashCode() : item.GetHashCode();
		}
	}
}
