/*
 * Named cryptography kind that adds nothing to the name handling of AbstractTypeName.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography
{
	public class CryptographyType : AbstractTypeName
	{
		public CryptographyType(string name)
			: base(name)
		{
		}
	}
}
