/*
 * Converts a T to a string and back; this is not the System.Runtime.Serialization.ISerializable
 * interface.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Serialization
{
	public interface ISerializable<T>
	{
		string Serialize(T obj);
		T Deserialize(string s);
	}
}
